/*
 * Reports the injected high score to the platform game service's high-score leaderboard in one
 * call. It takes no Retain, so the command ends without waiting for the report.
 */
using Assets.Core.PlatformGameService.Interfaces;
using Assets.StrangeIoC.scripts.strange.extensions.command.impl;
using Assets.StrangeIoC.scripts.strange.extensions.injector;

namespace Assets.Main.Scripts.Commands
{
    internal class ReportHighScoreToGameServiceCommand : Command
    {
        [Inject] public int HighScore { get; set; }

        [Inject] public IPlatformGameService PlatformGameService { get; set; }

        public override void Execute()
        {
            PlatformGameService.ReportScore(HighScore, LeaderboardIds.HighScore);
        }
    }
}
