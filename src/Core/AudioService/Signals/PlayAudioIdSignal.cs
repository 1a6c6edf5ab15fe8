/*
 * Carries a clip id and a volume. Bound to PlayAudioIdCommand, which resolves the id.
 */
using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;

namespace Assets.Core.AudioService.Signals
{
    internal class PlayAudioIdSignal : Signal<int, float> { }
}
