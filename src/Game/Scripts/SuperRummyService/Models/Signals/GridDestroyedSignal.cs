/*
 * Parameterless Strange signal dispatched every time GridModel.Reset clears the grid.
 */
using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;

namespace Assets.Game.Scripts.SuperRummyService.Models.Signals
{
    public class GridDestroyedSignal : Signal
    {
    }
}
