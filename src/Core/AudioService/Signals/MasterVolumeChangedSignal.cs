/*
 * Carries the master volume as stored, each time AudioModel saves a change.
 */
using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;

namespace Assets.Core.AudioService.Signals
{
    internal class MasterVolumeChangedSignal : Signal<float> { }
}
