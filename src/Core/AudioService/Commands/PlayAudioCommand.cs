/*
 * Plays the clip and volume carried by a PlayAudioSignal once through the shared audio source,
 * scaled by the stored master volume.
 */
using Assets.Core.AudioService.Models.Interfaces;
using Assets.StrangeIoC.scripts.strange.extensions.command.impl;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using UnityEngine;

namespace Assets.Core.AudioService.Commands
{
    internal class PlayAudioCommand : Command
    {
        #region Properties

        [Inject]
        public AudioClip Clip { get; set; }

        [Inject]
        public float Volume { get; set; }

        [Inject]
        public IAudioModel AudioModel { get; set; }

        #endregion

        #region Methods

        public override void Execute()
        {
            // Quiet sounds are dropped. For example, Volume 0.4 with master 0.2 gives 0.08, which
            // is skipped, and any master of 0.1 or below mutes everything.
            if (AudioModel.MasterVolume <= 0.1f || (Volume * AudioModel.MasterVolume) <= 0.1f)
            {
                return;
            }

            AudioModel.Source.PlayOneShot(Clip, Volume * AudioModel.MasterVolume);
        }

        #endregion
    }
}
