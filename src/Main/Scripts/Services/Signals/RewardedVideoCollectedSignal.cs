/*
 * Signal that carries an int; the rewarded-video timer service dispatches it with the diamond
 * reward.
 */
namespace Assets.Main.Scripts.Services.Signals
{
    using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;

    public class RewardedVideoCollectedSignal : Signal<int>
    {
    }
}
