/*
 * Carries the new level; dispatched only when Level increases.
 */
using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;

namespace Assets.Game.Scripts.SuperRummyService.Models.Signals
{
    public class LevelUpSignal : Signal<int>
    {
    }
}
