/*
 * Signal carrying a match result; GameContext runs the score and flow commands on it in sequence.
 */
using Assets.Game.Scripts.SuperRummyService.Services.VOs;
using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;

namespace Assets.Game.Scripts.Signals
{
    public class GridVisuallyProcessedSignal : Signal<MatchApplyResultVO>
    {
    }
}
