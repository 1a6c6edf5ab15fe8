using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;
using UnityEngine;

namespace Assets.Core.AudioService.Signals
{
    /// <summary>
    /// Carries a clip and its volume before master scaling.
    /// </summary>
    internal class PlayAudioSignal : Signal<AudioClip, float> { }
}
