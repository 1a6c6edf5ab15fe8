/*
 * Implements the platform game service on Google Play Games through Unity's Social API. It follows
 * the same promise flow as the Game Center version, but activates the Play Games platform before
 * signing in. ReportScore signs in when needed and Report checks the login again before sending
 * the score.
 */
using Assets.Core.PlatformGameService.Interfaces;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Social = UnityEngine.Social;
using Assets.StrangeIoC.scripts.strange.extensions.promise.api;
using Assets.StrangeIoC.scripts.strange.extensions.promise.impl;

namespace Assets.Core.PlatformGameService.Services
{
    public class PlayGameService : IPlatformGameService
    {
        public string Username
        {
            get
            {
                string username = string.Empty;
                // Empty string while signed out.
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

            if (Social.localUser.authenticated)
            {
                promise.Dispatch(true);
                return promise;
            }

            PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
                .Build();

            // Configures the plugin with a default configuration and makes Play Games the active
            // Social platform, so the Social calls below go to it. This runs on every Authenticate
            // call made while signed out.
            PlayGamesPlatform.InitializeInstance(config);
            PlayGamesPlatform.Activate();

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
                // Authenticate's result is ignored; Report checks the login again and resolves
                // false when still signed out.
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

            // The promise resolves with the platform's success flag for the report.
            Social.ReportScore(score, leaderboard, promise.Dispatch);
        }

        public void ShowLeaderboard()
        {
            Social.ShowLeaderboardUI();
        }
    }
}
