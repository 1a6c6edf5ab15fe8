/*
 * Implementation that needs no platform: the username is fixed, authentication and score reports
 * succeed at once, and showing the leaderboard does nothing.
 */
using Assets.Core.PlatformGameService.Interfaces;
using UnityEngine;
using GameCenter = UnityEngine.SocialPlatforms.GameCenter.GameCenterPlatform;
using Assets.StrangeIoC.scripts.strange.extensions.promise.api;
using Assets.StrangeIoC.scripts.strange.extensions.promise.impl;

namespace Assets.Core.PlatformGameService.Services
{
    public class EditorGameService : IPlatformGameService
    {
        public string Username
        {
            get => "Unity3D Editor";
        }

        public IPromise<bool> Authenticate()
        {
            // Promises here are resolved before they are returned.
            Promise<bool> promise = new Promise<bool>();
            promise.Dispatch(true);
            return promise;
        }

        public IPromise<bool> ReportScore(int score, string leaderboard)
        {
            Promise<bool> promise = new Promise<bool>();
            promise.Dispatch(true);
            return promise;
        }

        public void ShowLeaderboard()
        {
        }
    }
}
