/*
 * Implements the platform game service on Unity's Social API and turns its callbacks into
 * promises. ReportScore signs in first when needed and then hands off to Report. Report checks the
 * login again and lets the platform's report callback resolve the promise.
 */
using Assets.Core.PlatformGameService.Interfaces;
using UnityEngine;
using GameCenter = UnityEngine.SocialPlatforms.GameCenter.GameCenterPlatform;
using Assets.StrangeIoC.scripts.strange.extensions.promise.api;
using Assets.StrangeIoC.scripts.strange.extensions.promise.impl;

namespace Assets.Core.PlatformGameService.Services
{
    public class GameCenterGameService : IPlatformGameService
    {
        public string Username
        {
            get
            {
                string username = string.Empty;
                // Empty string until the local user is authenticated.
                if (!Social.localUser.authenticated)
                {
                    return username;
                }

                username = Social.localUser.userName;
                return username;
            }
        }

        public IPromise<bool> Authenticate()
        {
            Promise<bool> promise = new Promise<bool>();

            // An existing login resolves at once without calling the platform again.
            if (Social.localUser.authenticated)
            {
                promise.Dispatch(true);
                return promise;
            }

            Social.localUser.Authenticate(delegate (bool success)
            {
                promise.Dispatch(success);
            });

            return promise;
        }

        public IPromise<bool> ReportScore(int score, string leaderboard)
        {
            Promise<bool> promise = new Promise<bool>();

            if (!Social.localUser.authenticated)
            {
                // The success flag isn't used here; Report checks authentication again and
                // resolves false if the login failed.
                Authenticate().Then(delegate (bool success)
                {
                    Report(score, leaderboard, promise);
                });

                return promise;
            }

            Report(score, leaderboard, promise);
            return promise;
        }

        private void Report(int score, string leaderboard, IPromise<bool> promise)
        {
            if (!Social.localUser.authenticated)
            {
                promise.Dispatch(false);
                return;
            }

            // Dispatch is passed as the report callback, so the promise resolves with the
            // platform's success flag.
            Social.ReportScore(score, leaderboard, promise.Dispatch);
        }

        public void ShowLeaderboard()
        {
            Social.ShowLeaderboardUI();
        }
    }
}
