/*
 * Signs the player in to Firebase Auth, reusing the current user when possible and otherwise
 * getting a custom token from a login cloud function. Execute waits for either an auth
 * StateChanged event or the end of a short polling loop, and the first of these calls Continue.
 * Continue either adopts the current user or starts GetToken, which fetches a token and passes it
 * to Login. Failures loop back into GetToken until the retry limit is reached. On success, User
 * and UserDatabase are set on IFirebaseService and FirebaseLoginCompletedSignal is dispatched
 * before release.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Core.RoutineRunnerService.Interfaces;
using Assets.Main.Scripts.Models.Interfaces;
using Assets.Main.Scripts.Services.Interfaces;
using Assets.Main.Scripts.Signals;
using Assets.StrangeIoC.scripts.strange.extensions.command.impl;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using Firebase.Auth;
using Newtonsoft.Json;
using UnityEngine;

namespace Assets.Main.Scripts.Commands
{
    internal class InitFirebaseAuthCommand : Command
    {
        private static readonly string NullIDFA = "00000000-0000-0000-0000-000000000000";

        /// <summary>
        /// _retry counts GetToken calls across all attempts. _running lets Continue proceed only
        /// once.
        /// </summary>
        private int _retry;
        private bool _running;

        [Inject] public IFirebaseService FirebaseService { get; set; }

        [Inject] public FirebaseLoginCompletedSignal FirebaseLoginCompleted { get; set; }

        [Inject] public IRoutineRunnerService RoutineRunnerService { get; set; }

        [Inject] public IApplicationModel ApplicationModel { get; set; }

        public override void Execute()
        {
            Retain();

            FirebaseAuth.DefaultInstance.StateChanged += OnStateChanged;
            RoutineRunnerService.StartCoroutine(WaitForFirebaseAuth());
        }

        private IEnumerator WaitForFirebaseAuth()
        {
            // Polls up to five times at 0.5 s intervals, about 2.5 s at most. It stops early when
            // a user appears or Continue has already run.
            for (var i = 0; i < 5; i++)
            {
                if (_running) break;

                if (FirebaseAuth.DefaultInstance.CurrentUser == null)
                    yield return new WaitForSeconds(0.5f);
                else
                    break;
            }

            // Also unsubscribed here, in case no StateChanged event arrived during the wait.
            FirebaseAuth.DefaultInstance.StateChanged -= OnStateChanged;

            if (!_running) Continue();
        }

        private void OnStateChanged(object sender, EventArgs e)
        {
            Debug.Log("State Changed");

            FirebaseAuth.DefaultInstance.StateChanged -= OnStateChanged;

            if (!_running) Continue();
        }

        private void Continue()
        {
            if (_running)
                return;

            _running = true;

            // The current user is reused only if its id contains a hyphen and differs from
            // NullIDFA. Otherwise a new token is requested.
            if (FirebaseAuth.DefaultInstance.CurrentUser != null &&
                FirebaseAuth.DefaultInstance.CurrentUser.UserId.IndexOf("-", StringComparison.Ordinal) > -1 &&
                FirebaseAuth.DefaultInstance.CurrentUser.UserId != NullIDFA)
            {
                Debug.LogErrorFormat("Already Logged In UserId: {0}", FirebaseAuth.DefaultInstance.CurrentUser.UserId);

                FirebaseService.User = FirebaseAuth.DefaultInstance.CurrentUser;
                FirebaseService.UserDatabase = FirebaseService.DatabaseRoot.Child(FirebaseConstants.RealtimeDatabase.Members.Root).Child(FirebaseService.User.UserId);
                FirebaseLoginCompleted.Dispatch(FirebaseService.User != null);

                Release();
                return;
            }

            RoutineRunnerService.StartCoroutine(GetToken());
        }

        private IEnumerator GetToken()
        {
            _retry++;

            // The tenth call gives up: HasInternet is set to false and the command is released
            // without dispatching FirebaseLoginCompletedSignal.
            if (_retry >= 10)
            {
                ApplicationModel.HasInternet = false;
                Release();
                yield break;
            }

            // Waits up to six times 0.5 s, 3 s in all, for an advertising id to be set elsewhere
            // in the model.
            for (var i = 0; i < 6; i++)
            {
                if (string.IsNullOrEmpty(ApplicationModel.AdvertisingId))
                    yield return new WaitForSeconds(0.5f);
                else
                    break;
            }

            // The fallback id uses seconds since 1970 UTC, e.g. timestamp-1700000000. It is stored
            // on the model, so later retries reuse it and skip the wait.
            if (string.IsNullOrEmpty(ApplicationModel.AdvertisingId) || ApplicationModel.AdvertisingId == NullIDFA)
                ApplicationModel.AdvertisingId = "timestamp-" + (int) DateTime.UtcNow.Subtract(
                                                     new DateTime(1970, 1, 1)).TotalSeconds;

            var url = FirebaseConstants.CloudFunctions.Login(ApplicationModel.AdvertisingId);

            Debug.LogError("Login URL: " + url);

            var www = new WWW(url);
            yield return www;

            Dictionary<string, string> dict = null;
            try
            {
                dict = JsonConvert.DeserializeObject<Dictionary<string, string>>(www.text);
            }
            catch (JsonException)
            {
                // An answer that is no JSON object of strings, such as an error page, is retried
                // as a failed login.
            }
            www.Dispose();

            // Because && binds tighter than ||, the request fails on a null dict, a non-empty
            // error entry, or a missing or empty token. The null check comes first, so the later
            // lookups never see null.
            if (dict == null || dict.ContainsKey("error") && !string.IsNullOrEmpty(dict["error"]) ||
                !dict.ContainsKey("token") || string.IsNullOrEmpty(dict["token"]))
            {
                yield return new WaitForSeconds(1);
                // Each retry goes back through GetToken, so it counts toward the ten-call limit.
                yield return GetToken();
                yield break;
            }

            FirebaseService.Token = dict["token"];

            Login();
        }

        private void Login()
        {
            FirebaseAuth.DefaultInstance.SignInWithCustomTokenAsync(FirebaseService.Token).ContinueWith(OnSignInCompleted,
                System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void OnSignInCompleted(System.Threading.Tasks.Task<FirebaseUser> task)
        {
            if (task.IsCompleted && !task.IsFaulted && !task.IsCanceled)
            {
                Debug.LogErrorFormat("UserId: {0}", task.Result.UserId);

                FirebaseService.User = task.Result;
                FirebaseService.UserDatabase = FirebaseService.DatabaseRoot.Child(FirebaseConstants.RealtimeDatabase.Members.Root).Child(FirebaseService.User.UserId);

                FirebaseLoginCompleted.Dispatch(FirebaseService.User != null);

                Release();
            }
            else
            {
                // A failed sign-in requests a new token, which counts toward the same retry limit.
                RoutineRunnerService.StartCoroutine(GetToken());
            }
        }
    }
}
