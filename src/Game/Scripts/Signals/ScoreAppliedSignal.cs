/*
 * Signal pairing a match result with the score applied for it.
 */
using Assets.Game.Scripts.SuperRummyService.Services.VOs;
using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;

namespace Assets.Game.Scripts.Signals
{
    public class ScoreAppliedSignal : Signal<MatchApplyResultVO, ScoreVO>
    {
    }
}
