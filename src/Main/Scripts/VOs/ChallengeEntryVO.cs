using Assets.Main.Scripts.Services.VOs;

namespace Assets.Main.Scripts.VOs
{
    /// <summary>
    /// A challenge: the player (Me) has passed Other on the Facebook leaderboard.
    /// </summary>
    public class ChallengeEntryVO
    {
        public LeaderboardEntryVO Me;
        public LeaderboardEntryVO Other;
    }
}
