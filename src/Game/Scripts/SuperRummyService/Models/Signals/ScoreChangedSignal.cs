/*
 * Carries the new score; dispatched only when the score value changes.
 */
using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;

namespace Assets.Game.Scripts.SuperRummyService.Models.Signals
{
    public class ScoreChangedSignal : Signal<int>
    {
    }
}
