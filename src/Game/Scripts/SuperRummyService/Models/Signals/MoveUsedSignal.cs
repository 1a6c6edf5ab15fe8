/*
 * Parameterless signal dispatched whenever the move count goes down.
 */
using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;

namespace Assets.Game.Scripts.SuperRummyService.Models.Signals
{
    public class MoveUsedSignal : Signal
    {
    }
}
