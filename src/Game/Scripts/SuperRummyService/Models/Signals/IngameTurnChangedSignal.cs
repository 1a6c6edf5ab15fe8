/*
 * Carries the new turn number whenever IngameStatsModel's Turn changes.
 */
using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;

namespace Assets.Game.Scripts.SuperRummyService.Models.Signals
{
    public class IngameTurnChangedSignal : Signal<int>
    {
    }
}
