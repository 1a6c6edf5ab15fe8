/*
 * Signal that carries a leaderboard type and the order-change record built for it.
 */
namespace Assets.Main.Scripts.Services.Signals
{
    using Assets.Main.Scripts.Services.VOs;
    using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;

    public class LeaderboardOrderChangedSignal : Signal<LeaderboardType, LeaderboardOrderChangeVO>
    {
    }
}
