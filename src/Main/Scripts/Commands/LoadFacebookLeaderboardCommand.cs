/*
 * The injected bool gates the request: when it is true, LeaderboardService.GetFacebook runs, and
 * when it is false, the command does nothing.
 */
using Assets.Main.Scripts.Services.Interfaces;
using Assets.StrangeIoC.scripts.strange.extensions.command.impl;
using Assets.StrangeIoC.scripts.strange.extensions.injector;

namespace Assets.Main.Scripts.Commands
{
    internal class LoadFacebookLeaderboardCommand : Command
    {
        [Inject] public bool Result { get; set; }

        [Inject] public ILeaderboardService LeaderboardService { get; set; }

        public override void Execute()
        {
            if (Result) LeaderboardService.GetFacebook();
        }
    }
}
