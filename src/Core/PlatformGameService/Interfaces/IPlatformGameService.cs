/*
 * Platform sign-in and leaderboards. Authenticate and ReportScore each return a bool promise, and
 * ShowLeaderboard returns nothing.
 */
using Assets.StrangeIoC.scripts.strange.extensions.promise.api;

namespace Assets.Core.PlatformGameService.Interfaces
{
    public interface IPlatformGameService
    {
        string Username { get; }
        IPromise<bool> Authenticate();
        IPromise<bool> ReportScore(int score, string leaderboard);
        void ShowLeaderboard();
    }
}
