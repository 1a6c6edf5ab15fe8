/*
 * Carries the remaining move count after each accepted change to it.
 */
using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;

namespace Assets.Game.Scripts.SuperRummyService.Models.Signals
{
    public class MoveRightCountSignal : Signal<int>
    {
    }
}
