/*
 * StrangeIoC signal types carrying a match result or the result of applying a match, plus one with
 * no payload.
 */
using Assets.Game.Scripts.SuperRummyService.Services.VOs;
using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;

namespace Assets.Game.Scripts.SuperRummyService.Services.Signals
{
    public class MatchResultSignal : Signal<MatchResultVO> { }
    public class MatchResultAppliedSignal : Signal<MatchApplyResultVO> { }
    public class FoundLastNumbersMatchSignal : Signal { }
}
