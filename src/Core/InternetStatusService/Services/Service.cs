/*
 * Polls internet reachability on a coroutine and publishes changes. InitService starts one looping
 * enumerator on the routine runner. Each pass waits _currentDelay seconds and then runs Test,
 * which fetches a web page, classifies the result and passes it to SetStatus. SetStatus updates
 * Status, picks the next wait and dispatches InternetStatusChanged. Check runs the same Test once
 * on its own and also settles a promise. KillService stops the loop and clears the guard, so
 * InitService can start it again.
 */
using System.Collections;
using Assets.Core.InternetStatusService.Services.Enums;
using Assets.Core.InternetStatusService.Services.Interfaces;
using Assets.Core.InternetStatusService.Signals;
using Assets.Core.RoutineRunnerService.Interfaces;
using UnityEngine;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using Assets.StrangeIoC.scripts.strange.extensions.promise.api;
using Assets.StrangeIoC.scripts.strange.extensions.promise.impl;

namespace Assets.Core.InternetStatusService.Services
{
    internal class Service : IInternetStatusService
    {
        /* Constants */
        private const float IntervalTestStart = 1.0f;
        /// <summary>
        /// Seconds between tests after the status last changed to Reachable; SetStatus switches to
        /// this value or the shorter one below.
        /// </summary>
        private const float IntervalTestReachable = 60.0f;
        private const float IntervalTestNotReachable = 5.0f;

        /* Required */
        [Inject]
        public InternetStatusChangedSignal InternetStatusChanged { get; set; }

        [Inject]
        public IRoutineRunnerService RoutineRunnerService { get; set; }

        /* Public */
        public InternetStatus Status { get; set; }

        /* Private */
        private bool _isInited;
        /// <summary>
        /// Kept so KillService can pass the same enumerator instance to StopCoroutine, which is how
        /// the runner matches an IEnumerator routine.
        /// </summary>
        private IEnumerator _routine;
        /// <summary>
        /// Read afresh on every pass of the loop, so a SetStatus call made by Check also changes
        /// the next polling wait.
        /// </summary>
        private float _currentDelay = IntervalTestStart;

        public Service()
        {
            Status = InternetStatus.None;
        }

        [PostConstruct]
        public void InitService()
        {
            // Stops a second injection pass from starting a second polling loop; KillService
            // clears the flag.
            if (_isInited)
            {
                return;
            }

            _isInited = true;

            _currentDelay = IntervalTestStart;
            _routine = ServiceRoutine();
            RoutineRunnerService.StartCoroutine(_routine);
        }

        [Deconstruct]
        public void KillService()
        {
            if (_routine != null)
            {
                // ServiceRoutine loops within the one enumerator started here, so stopping it ends
                // the polling.
                RoutineRunnerService.StopCoroutine(_routine);
                _routine = null;
            }

            _isInited = false;
        }

        public IPromise<InternetStatus> Check()
        {
            // Runs a one-off test alongside the polling loop. Each call gets a promise of its own,
            // settled by the result of this call's test.
            var promise = new Promise<InternetStatus>();
            RoutineRunnerService.StartCoroutine(Test(promise));
            return promise;
        }

        public void SetStatus(InternetStatus status)
        {
            // A repeated result returns here, so listeners aren't told again and the current
            // interval is kept.
            if (Status == status)
            {
                return;
            }

            Status = status;

            // Only the two known results change the interval; any other value, such as None,
            // leaves it as is. Example: starting at None with a 1 s wait, a first Reachable result
            // switches to 60 s, and a later NotReachable drops it to 5 s.
            switch (Status)
            {
                case InternetStatus.NotReachable:
                    _currentDelay = IntervalTestNotReachable;
                    break;

                case InternetStatus.Reachable:
                    _currentDelay = IntervalTestReachable;
                    break;
            }

            InternetStatusChanged.Dispatch(Status);
        }

        private IEnumerator ServiceRoutine()
        {
            while (true)
            {
                yield return new WaitForSeconds(_currentDelay);
                // Yielding the nested enumerator makes the loop wait for the whole test before the
                // next delay starts.
                yield return Test();
            }
        }

        private IEnumerator Test(IPromise<InternetStatus> promise = null)
        {
            WWW www = new WWW("https://google.com");
            yield return www;

            // Starts as NotReachable, so a request error or a response that matches neither check
            // counts as offline.
            InternetStatus status = InternetStatus.NotReachable;
            if (www.error == null)
            {
                // A request that succeeds still counts as reachable only with the expected SERVER
                // header value or the marker text in the body.
                if (www.responseHeaders.ContainsKey("SERVER") && www.responseHeaders["SERVER"] == "gws")
                {
                    status = InternetStatus.Reachable;
                }
                else if (www.text.IndexOf("schema.org/WebPage", System.StringComparison.Ordinal) > -1)
                {
                    status = InternetStatus.Reachable;
                }
            }

            www.Dispose();
            // Status is set and listeners are told before the promise resolves, so a promise
            // handler already sees the new Status.
            SetStatus(status);
            if (promise != null) promise.Dispatch(status);
        }
    }
}
