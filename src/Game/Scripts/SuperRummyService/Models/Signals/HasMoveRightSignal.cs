/*
 * Carries whether any move rights remain after the move count changes.
 */
using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;

namespace Assets.Game.Scripts.SuperRummyService.Models.Signals
{
    public class HasMoveRightSignal : Signal<bool>
    {
    }
}
