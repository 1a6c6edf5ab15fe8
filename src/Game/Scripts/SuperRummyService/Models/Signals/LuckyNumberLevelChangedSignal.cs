/*
 * Carries the lucky number level when it changes or is loaded.
 */
using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;

namespace Assets.Game.Scripts.SuperRummyService.Models.Signals
{
    public class LuckyNumberLevelChangedSignal : Signal<int>
    {
    }
}
