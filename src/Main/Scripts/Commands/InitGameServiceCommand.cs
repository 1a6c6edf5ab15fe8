/*
 * Keeps the command alive across the asynchronous sign-in. The callback reports both stored scores
 * only on success. Release runs whether or not sign-in succeeds, so a failed sign-in never leaves
 * the command retained.
 */
using Assets.Core.PlatformGameService.Interfaces;
using Assets.Main.Scripts.Models.Interfaces;
using Assets.StrangeIoC.scripts.strange.extensions.command.impl;
using Assets.StrangeIoC.scripts.strange.extensions.injector;

namespace Assets.Main.Scripts.Commands
{
    /// <summary>
    /// Signs in to the platform's game service and, once signed in, reports the stored scores.
    /// </summary>
    internal class InitGameServiceCommand : Command
    {
        [Inject] public IPlatformGameService PlatformGameService { get; set; }

        [Inject] public IApplicationModel ApplicationModel { get; set; }

        public override void Execute()
        {
            // Without Retain, the command would finish when Execute returns, before the sign-in
            // answers.
            Retain();

            PlatformGameService.Authenticate().Then(success =>
            {
                if (success)
                {
                    PlatformGameService.ReportScore(ApplicationModel.HighScore, LeaderboardIds.HighScore);
                    PlatformGameService.ReportScore(ApplicationModel.TotalScore, LeaderboardIds.TotalScore);
                }

                Release();
            });
        }
    }
}
