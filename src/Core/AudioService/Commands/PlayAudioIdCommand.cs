/*
 * Resolves the id carried by a PlayAudioIdSignal to a clip registered in the audio model. It
 * re-dispatches that clip with the same volume as a PlayAudioSignal, so muting and master scaling
 * happen only in PlayAudioCommand.
 */
using Assets.Core.AudioService.Models.Interfaces;
using Assets.Core.AudioService.Signals;
using Assets.StrangeIoC.scripts.strange.extensions.command.impl;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using UnityEngine;

namespace Assets.Core.AudioService.Commands
{
    internal class PlayAudioIdCommand : Command
    {
        #region Properties

        [Inject]
        public int Id { get; set; }

        [Inject]
        public float Volume { get; set; }

        [Inject]
        public PlayAudioSignal PlayAudio { get; set; }

        [Inject]
        public IAudioModel AudioModel { get; set; }

        #endregion

        #region Methods

        public override void Execute()
        {
            var clip = AudioModel.GetClip(Id);
            // An id that was never registered, or was unregistered, makes this a silent no-op.
            if (clip == null)
            {
                return;
            }

            PlayAudio.Dispatch(clip, Volume);
        }

        #endregion
    }
}
