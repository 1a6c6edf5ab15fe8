/*
 * Strange signal carrying a booster type and its loaded level.
 */
using Assets.Game.Scripts.SuperRummyService.Enums;
using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;

namespace Assets.Game.Scripts.SuperRummyService.Models.Signals
{
    public class BoosterLevelLoadedSignal : Signal<BoosterType, int>
    {
    }
}
