/*
 * Strange signal carrying the level that GoCheckPoint moved to.
 */
using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;

namespace Assets.Game.Scripts.SuperRummyService.Models.Signals
{
    public class CheckPointLoadedSignal : Signal<int>
    {
    }
}
