/*
 * Logs the user in to Facebook in stages: initialize the SDK if needed, ask for read permissions,
 * then ask for publish permissions. Success stores Facebook=1, dispatches the login result and
 * requests Facebook leaderboard data. A logged-out outcome deletes the key and dispatches nothing.
 * The command is retained at the start and released on each of these endings.
 */
#region using

using System.Collections.Generic;
using Assets.Core.PersistenceService.Services.Interfaces;
using Assets.Main.Scripts.Services.Interfaces;
using Assets.Main.Scripts.Signals;
using Assets.StrangeIoC.scripts.strange.extensions.command.impl;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using Facebook.Unity;
using UnityEngine;

#endregion

namespace Assets.Main.Scripts.Commands
{
    internal class FacebookLoginCommand : Command
    {
        [Inject] public IPersistenceService PersistenceService { get; set; }

        [Inject] public FacebookLoginResultSignal FacebookLoginResult { get; set; }

        [Inject] public ILeaderboardService LeaderboardService { get; set; }

        #region implemented abstract members of Command

        public override void Execute()
        {
            Retain();

            // An SDK that is already initialized goes straight to the next stage without calling
            // Init again.
            if (FB.IsInitialized)
            {
                OnInited();
                return;
            }

            FB.Init(OnInited);
        }

        #endregion

        private void OnInited()
        {
            FB.ActivateApp();

            Debug.Log("Inited");

            // Asks for read permissions only when logged out or when user_friends is missing; a
            // login that already has them goes on as a read login that succeeded.
            if (FB.IsLoggedIn == false || HasPermission(AccessToken.CurrentAccessToken, "user_friends") == false)
            {
                FB.LogInWithReadPermissions(new List<string> {"public_profile", "user_friends"}, OnLoginResult);
            }
            else
            {
                OnLoginResult(null);
            }
        }

        /// <summary>
        /// Reads only FB.IsLoggedIn and the current token, not the result argument, which is why
        /// calling it with null works.
        /// </summary>
        private void OnLoginResult(ILoginResult result)
        {
            if (FB.IsLoggedIn == false)
            {
                PersistenceService.DeleteKey("Facebook");
                Release();
                return;
            }

            // With read access in place, a missing publish permission leads to a second login, and
            // that callback then finishes and releases the command.
            if (HasPermission(AccessToken.CurrentAccessToken, "publish_actions") == false)
            {
                FB.LogInWithPublishPermissions(new List<string> {"publish_actions"}, OnLoginWithPublishResult);
                return;
            }

            PersistenceService.SetInt("Facebook", 1);
            // FB.IsLoggedIn is true at this point, so listeners always receive true.
            FacebookLoginResult.Dispatch(FB.IsLoggedIn);
            LeaderboardService.GetFacebook();

            Release();
        }

        /// <summary>
        /// Scans the token's permission list linearly for an exact string match.
        /// </summary>
        private bool HasPermission(AccessToken accessToken, string permission)
        {
            foreach (string p in accessToken.Permissions)
            {
                if (p == permission)
                {
                    return true;
                }
            }

            return false;
        }


        private void OnLoginWithPublishResult(ILoginResult result)
        {
            if (FB.IsLoggedIn == false)
            {
                PersistenceService.DeleteKey("Facebook");
                Release();
                return;
            }

            PersistenceService.SetInt("Facebook", 1);
            FacebookLoginResult.Dispatch(FB.IsLoggedIn);
            LeaderboardService.GetFacebook();

            Release();
        }
    }
}
