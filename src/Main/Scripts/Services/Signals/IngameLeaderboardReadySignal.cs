/*
 * Signal that carries an array of leaderboard entries together with a bool flag.
 */
namespace Assets.Main.Scripts.Services.Signals
{
    using Assets.Main.Scripts.Services.VOs;
    using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;

    public class IngameLeaderboardReadySignal : Signal<LeaderboardEntryVO[], bool>
    {
    }
}
