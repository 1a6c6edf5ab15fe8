using Assets.Main.Scripts.Models.Interfaces;
using Assets.Main.Scripts.Services.Interfaces;
using Assets.StrangeIoC.scripts.strange.extensions.command.impl;
using Assets.StrangeIoC.scripts.strange.extensions.injector;

namespace Assets.Main.Scripts.Commands
{
    /// <summary>
    /// Runs at startup and after each Firebase login: marks the high score for the next report and
    /// loads the global and country lists (one request). Repeated runs are safe.
    /// </summary>
    internal class InitLeaderboardCommand : Command
    {
        [Inject] public ILeaderboardService LeaderboardService { get; set; }

        [Inject] public IApplicationModel ApplicationModel { get; set; }

        public override void Execute()
        {
            LeaderboardService.ReportScore(ApplicationModel.HighScore);
            LeaderboardService.GetGlobal();
        }
    }
}
