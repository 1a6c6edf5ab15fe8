/*
 * Checks the social sign-in at boot: the local user is authenticated and both leaderboards get a
 * score of 0. When the member record's high score later changes to 900, the newest reported score
 * is 900 on the high score board.
 */
using System.Collections.Generic;
using Assets.Main.Scripts;
using Assets.Main.Scripts.Services.Interfaces;
using UnityEngine;
using Xunit;

namespace Tests.Main
{
    public class GameServiceTests : ProgramTest
    {
        [Fact]
        public void SignInReportsTheScoresAndANewHighScoreFollows()
        {
            Boot(1f);

            Assert.True(Social.localUser.authenticated);
            Assert.Contains(new KeyValuePair<string, long>(LeaderboardIds.HighScore, 0), Social.ReportedScores);
            Assert.Contains(new KeyValuePair<string, long>(LeaderboardIds.TotalScore, 0), Social.ReportedScores);

            Frames(2f);
            Get<IFirebaseService>().UserDatabase.UpdateChildrenAsync(new Dictionary<string, object> { { "highscore", 900 } });
            Frames(0.5f);

            Assert.Equal(new KeyValuePair<string, long>(LeaderboardIds.HighScore, 900), Social.ReportedScores[Social.ReportedScores.Count - 1]);
        }
    }
}
