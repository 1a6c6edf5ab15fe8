/*
 * Carries the new lucky number level; dispatched only when it rises.
 */
using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;

namespace Assets.Game.Scripts.SuperRummyService.Models.Signals
{
    public class LuckyNumberLevelUpSignal : Signal<int>
    {
    }
}
