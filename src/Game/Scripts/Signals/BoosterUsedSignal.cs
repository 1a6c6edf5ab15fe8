/*
 * Signal carrying the type of booster that was used.
 */
using Assets.Game.Scripts.SuperRummyService.Enums;
using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;

namespace Assets.Game.Scripts.Signals
{
    public class BoosterUsedSignal : Signal<BoosterType>
    {
    }
}
