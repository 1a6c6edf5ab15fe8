using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;
using UnityEngine;

namespace Assets.Core.AudioService.Signals
{
    /// <summary>
    /// Carries a clip and its volume before master scaling; the clip alone plays at volume 1.
    /// </summary>
    internal class PlayAudioSignal : Signal<AudioClip, float>
    {
        public void Dispatch(AudioClip clip)
        {
            Dispatch(clip, 1f);
        }
    }
}
