/*
 * Parameterless Strange signal dispatched once a grid has been built or loaded.
 */
using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;

namespace Assets.Game.Scripts.SuperRummyService.Models.Signals
{
    public class GridCreatedSignal : Signal
    {
    }
}
