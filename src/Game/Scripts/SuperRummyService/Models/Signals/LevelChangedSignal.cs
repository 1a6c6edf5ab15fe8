/*
 * Carries the new level whenever Level changes, up or down.
 */
using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;

namespace Assets.Game.Scripts.SuperRummyService.Models.Signals
{
    public class LevelChangedSignal : Signal<int>
    {
    }
}
