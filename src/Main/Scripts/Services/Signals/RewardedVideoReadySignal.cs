/*
 * Signal with no payload; the rewarded-video timer service dispatches it when the cooldown has run
 * out.
 */
namespace Assets.Main.Scripts.Services.Signals
{
    using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;

    public class RewardedVideoReadySignal : Signal
    {
    }
}
