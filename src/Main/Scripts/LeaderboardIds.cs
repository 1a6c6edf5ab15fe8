/*
 * Returns the fixed Google Play leaderboard ids, one for high score and one for total score,
 * through static read-only properties.
 */
namespace Assets.Main.Scripts
{
  public class LeaderboardIds
  {
    #region GooglePlay High Score Id
    public static string HighScore
    {
      get {
        return "LEADERBOARD_HIGHSCORE_ID_PLACEHOLDER";
      }
    }
    #endregion GooglePlay High Score Id

    #region GooglePlay Total Score Id
    public static string TotalScore
    {
      get {
        return "LEADERBOARD_TOTALSCORE_ID_PLACEHOLDER";
      }
    }
    #endregion GooglePlay Total Score Id
  }
}
