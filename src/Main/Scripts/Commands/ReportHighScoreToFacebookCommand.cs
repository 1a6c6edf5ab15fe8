using System.Collections.Generic;
using System.Linq;
using Assets.StrangeIoC.scripts.strange.extensions.command.impl;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using Facebook.Unity;

namespace Assets.Main.Scripts.Commands
{
    /// <summary>
    /// Posts the new high score to the player's Facebook scores, which the Facebook leaderboard
    /// reads from /app/scores. Needs a login with publish_actions; the sequence waits for the answer.
    /// </summary>
    internal class ReportHighScoreToFacebookCommand : Command
    {
        [Inject] public int HighScore { get; set; }

        public override void Execute()
        {
            if (!FB.IsLoggedIn || AccessToken.CurrentAccessToken == null ||
                !AccessToken.CurrentAccessToken.Permissions.Contains("publish_actions"))
                return;

            Retain();

            FB.API("/me/scores", HttpMethod.POST, OnApiResult,
                new Dictionary<string, string> {{"score", HighScore.ToString()}});
        }

        private void OnApiResult(IGraphResult result)
        {
            Release();
        }
    }
}
