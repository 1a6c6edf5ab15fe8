/*
 * Declares three StrangeIoC signal types that carry no payload.
 */
using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;

namespace Assets.Game.Scripts.SuperRummyService.Services.Signals
{
    public class CheckGameFlowSignal : Signal { }
    public class GameOverSignal : Signal { }
    public class GameContinuesSignal : Signal { }   
}
