/*
 * Connects the AMR ad SDK to the app's signals and adds per-type blocking and show-when-ready
 * behaviour. Each Load, Show or Hide call replaces any coroutine still pending for the same ad
 * type in _routines. Every such coroutine first waits for CheckConfiguration, which finds the
 * scene's AdMostView and starts the SDK once. SDK callbacks are not handled at once: each is
 * deferred through SafeRun onto the shared action queue, so their signal dispatches happen one at
 * a time. A ready callback calls Show again when the load before it asked for that.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Core.ActionQueueService.Services.Interfaces;
using Assets.Core.AdService.Enums;
using Assets.Core.AdService.Interfaces;
using Assets.Core.AdService.Views;
using Assets.Core.RoutineRunnerService.Interfaces;
using Assets.StrangeIoC.scripts.strange.extensions.context.api;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using UnityEngine;
using AMR;
using AMR.Enums;
using Object = UnityEngine.Object;

namespace Assets.Core.AdService.Services
{
    public class AdMostAdService : IAdService
    {
        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject ContextView { get; set; }

        [Inject] public AdReadySignal AdReady { get; set; }
        [Inject] public AdShowingSignal AdShowing { get; set; }
        [Inject] public AdCompletedSignal AdCompleted { get; set; }

        [Inject] public BannerAdReadySignal BannerAdReady { get; set; }
        [Inject] public BannerAdShowingSignal BannerAdShowing { get; set; }
        [Inject] public BannerAdClosedSignal BannerAdClosed { get; set; }

        [Inject] public InterstitialAdReadySignal InterstitialAdReady { get; set; }
        [Inject] public InterstitialAdShowingSignal InterstitialAdShowing { get; set; }
        [Inject] public InterstitialAdCompletedSignal InterstitialAdCompleted { get; set; }

        [Inject] public RewardedAdReadySignal RewardedAdReady { get; set; }
        [Inject] public RewardedAdShowingSignal RewardedAdShowing { get; set; }
        [Inject] public RewardedAdCompletedSignal RewardedAdCompleted { get; set; }

        [Inject] public IRoutineRunnerService RoutineRunnerService { get; set; }
        [Inject] public IActionQueueService ActionQueueService { get; set; }

        /// <summary>
        /// Every listed AdType starts unblocked, and _routines holds at most one running coroutine
        /// per type.
        /// </summary>
        public AdMostAdService()
        {
            _routines = new Dictionary<AdType, Coroutine>();
            _isBlocked = new Dictionary<AdType, bool>
            {
                {AdType.None, false},
                {AdType.Banner, false},
                {AdType.Interstitial, false},
                {AdType.Rewarded, false}
            };
        }

        [PostConstruct]
        public void PostConstruct()
        {
            // Makes sure the action queue runner exists before any SDK callback reaches SafeRun
            // and queues work on it.
            ActionQueueService.Init();
            AMRSDK.setOnBannerReady(OnBannerReady);
            AMRSDK.setOnInterstitialReady(OnInterstitialReady);
            AMRSDK.setOnInterstitialFail(OnInterstitialFail);
            AMRSDK.setOnInterstitialDismiss(OnInterstitialDismiss);
            AMRSDK.setOnRewardedVideoReady(OnRewardedVideoReady);
            AMRSDK.setOnRewardedVideoFail(OnRewardedVideoFail);
            AMRSDK.setOnRewardedVideoDismiss(OnRewardedVideoDismiss);
            AMRSDK.setOnRewardedVideoComplete(OnRewardedVideoComplete);
            // Starts configuring on the next frame without waiting for a first Load.
            RoutineRunnerService.StartCoroutine(CheckConfiguration());
        }

        /// <summary>
        /// Banner readiness comes from a local flag: OnBannerReady sets it, and banner loads and
        /// HideRoutine clear it. The other two types ask the SDK, and AdType.None is never ready.
        /// </summary>
        public bool IsReady(AdType type)
        {
            switch (type)
            {
                case AdType.Banner: return _isBannerReady;
                case AdType.Interstitial: return AMRSDK.isInterstitialReady();
                case AdType.Rewarded: return AMRSDK.isRewardedVideoReady();
                default: return false;
            }
        }

        /// <summary>
        /// Banner showing state is likewise local, set in ShowRoutine and cleared in HideRoutine.
        /// </summary>
        public bool IsShowing(AdType type)
        {
            switch (type)
            {
                case AdType.Banner: return _isBannerShowing;
                case AdType.Interstitial: return AMRSDK.isInterstitialShowing();
                case AdType.Rewarded: return AMRSDK.isRewardedVideoShowing();
                default: return false;
            }
        }

        /// <summary>
        /// A type missing from the dictionary counts as unblocked.
        /// </summary>
        public bool IsBlocked(AdType type)
        {
            return _isBlocked.ContainsKey(type) && _isBlocked[type];
        }

        /// <summary>
        /// Passes AdPosition.None, which LoadRoutine turns into a top banner.
        /// </summary>
        public void Load(AdType type, bool showWhenReady = false)
        {
            Load(type, AdPosition.None, showWhenReady);
        }

        /// <summary>
        /// StopRoutine must run first, because it removes the type's entry and Dictionary.Add
        /// throws on a key that is still present. Load, Show and Hide share this per-type slot, so
        /// each of them cancels whatever the others left pending for that type.
        /// </summary>
        public void Load(AdType type, AdPosition position, bool showWhenReady = false)
        {
            StopRoutine(type);
            _routines.Add(type, RoutineRunnerService.StartCoroutine(LoadRoutine(type, position, showWhenReady)));
        }

        private IEnumerator LoadRoutine(AdType type, AdPosition position, bool showWhenReady = false)
        {
            // Blocking is checked only when the routine starts, so a request already handed to the
            // SDK is not withdrawn.
            if(IsBlocked(type)) yield break;
            yield return CheckConfiguration();

            // An ad that is already loaded is not reloaded; the request is met at once and shown
            // if asked.
            if (IsReady(type))
            {
                if(showWhenReady) Show(type);
                yield break;
            }

            switch (type)
            {
                case AdType.Banner:
                    // Top is the default, so AdPosition.None and Top both give a top banner, while
                    // Load(Banner, Bottom) gives Bottom.
                    var adPosition = AMRSDKBannerPosition.Top;
                    if(position == AdPosition.Bottom) adPosition = AMRSDKBannerPosition.Bottom;
                    if(position == AdPosition.Center) adPosition = AMRSDKBannerPosition.Center;
                    // Clearing readiness keeps IsReady false until OnBannerReady reports the new
                    // banner.
                    _isBannerReady = false;
                    // The matching ready callback reads and clears this flag. A later Load of the
                    // same type overwrites the earlier request's choice.
                    _showBannerWhenReady = showWhenReady;
                    AMRSDK.loadBanner(adPosition, false);
                    break;
                case AdType.Interstitial:
                    _showInterstitialWhenReady = showWhenReady;
                    AMRSDK.loadInterstitial();
                    break;
                case AdType.Rewarded:
                    _showRewardedVideoWhenReady = showWhenReady;
                    AMRSDK.loadRewardedVideo();
                    break;
            }
        }

        public void Show(AdType type)
        {
            StopRoutine(type);
            _routines.Add(type, RoutineRunnerService.StartCoroutine(ShowRoutine(type)));
        }

        private IEnumerator ShowRoutine(AdType type)
        {
            if(IsBlocked(type)) yield break;
            yield return CheckConfiguration();

            // An ad that is not ready is loaded inside this same coroutine with showWhenReady set,
            // so its ready callback shows it. A banner loaded this way goes to the top.
            if (!IsReady(type))
            {
                yield return LoadRoutine(type, AdPosition.Top, true);
                yield break;
            }

            switch (type)
            {
                case AdType.Banner:
                    // The showing flag and both showing signals are set before the SDK show call,
                    // so listeners hear of the ad before the SDK reports anything.
                    _isBannerShowing = true;
                    BannerAdShowing.Dispatch();
                    AdShowing.Dispatch(AdType.Banner);
                    AMRSDK.showBanner();
                    break;
                case AdType.Interstitial:
                    InterstitialAdShowing.Dispatch();
                    AdShowing.Dispatch(AdType.Interstitial);
                    AMRSDK.showInterstitial();
                    break;
                case AdType.Rewarded:
                    RewardedAdShowing.Dispatch();
                    AdShowing.Dispatch(AdType.Rewarded);
                    AMRSDK.showRewardedVideo();
                    break;
            }
        }

        public void Hide()
        {
            // Hides the banner under its own type, so its pending load or show is cancelled too.
            Hide(AdType.Banner);
        }

        /// <summary>
        /// HideRoutine acts only for AdType.None and Banner, yet this call still cancels the
        /// pending routine of any type. Hide(Interstitial) stops a pending interstitial load or
        /// show and leaves an ad on screen alone. Hide(AdType.None) hides the banner under the None
        /// slot, so a pending banner routine keeps running.
        /// </summary>
        public void Hide(AdType type)
        {
            StopRoutine(type);
            _routines.Add(type, RoutineRunnerService.StartCoroutine(HideRoutine(type)));
        }

        /// <summary>
        /// Unblocking does not reload. Blocking an interstitial or rewarded ad that is showing only
        /// cancels its pending routine, since HideRoutine does nothing for those types.
        /// </summary>
        public void SetBlocked(AdType type, bool status)
        {
            _isBlocked[type] = status;
            if (status && IsShowing(type)) Hide(type);
        }

        private IEnumerator HideRoutine(AdType type)
        {
            yield return CheckConfiguration();
            if (type != AdType.None && type != AdType.Banner) yield break;
            _isBannerReady = false;
            // A load already sent to the SDK must not show the banner when it becomes ready.
            _showBannerWhenReady = false;
            _isBannerShowing = false;
            // The closed and completed signals are sent on every banner hide, even when no banner
            // was showing.
            BannerAdClosed.Dispatch();
            AdCompleted.Dispatch(AdType.Banner, true);
            AMRSDK.hideBanner();
        }

        private IEnumerator CheckConfiguration()
        {
            // Waiting one frame means every Load, Show and Hide routine acts on a later frame,
            // never inside the caller's frame.
            yield return null;

            // The check and the flag update run with no yield between them, so routines that
            // resume in the same frame configure the SDK just once.
            if (!_isConfigured)
            {
                var adMostViews = Object.FindObjectsOfType<AdMostView>();
                // A throw ends only the coroutine that ran this check. _isConfigured stays false,
                // so the next routine looks again.
                if (adMostViews.Length == 0) throw new MissingComponentException("AdMost Ad Service needs AdMostView in scene and it must be configured.");
                if (adMostViews.Length > 1) Debug.LogWarning("Multiple AdMostView found! Using first match.");
                _view = adMostViews[0];
                // All eight IDs, for Android and iOS, must be non-empty whichever platform the app
                // runs on.
                if (string.IsNullOrEmpty(_view.AndroidApplicationId)) throw new MissingFieldException(nameof(AdMostView), nameof(_view.AndroidApplicationId));
                if (string.IsNullOrEmpty(_view.AndroidBannerId)) throw new MissingFieldException(nameof(AdMostView), nameof(_view.AndroidBannerId));
                if (string.IsNullOrEmpty(_view.AndroidInterstitialId)) throw new MissingFieldException(nameof(AdMostView), nameof(_view.AndroidInterstitialId));
                if (string.IsNullOrEmpty(_view.AndroidRewardedVideoId)) throw new MissingFieldException(nameof(AdMostView), nameof(_view.AndroidRewardedVideoId));
                if (string.IsNullOrEmpty(_view.IOSApplicationId)) throw new MissingFieldException(nameof(AdMostView), nameof(_view.IOSApplicationId));
                if (string.IsNullOrEmpty(_view.IOSBannerId)) throw new MissingFieldException(nameof(AdMostView), nameof(_view.IOSBannerId));
                if (string.IsNullOrEmpty(_view.IOSInterstitialId)) throw new MissingFieldException(nameof(AdMostView), nameof(_view.IOSInterstitialId));
                if (string.IsNullOrEmpty(_view.IOSRewardedVideoId)) throw new MissingFieldException(nameof(AdMostView), nameof(_view.IOSRewardedVideoId));
                var config = new AMRSdkConfig
                {
                    ApplicationIdAndroid = _view.AndroidApplicationId,
                    BannerIdAndroid = _view.AndroidBannerId,
                    InterstitialIdAndroid = _view.AndroidInterstitialId,
                    RewardedVideoIdAndroid = _view.AndroidRewardedVideoId,
                    ApplicationIdIOS = _view.IOSApplicationId,
                    BannerIdIOS = _view.IOSBannerId,
                    InterstitialIdIOS = _view.IOSInterstitialId,
                    RewardedVideoIdIOS = _view.IOSRewardedVideoId,
                };
                AMRSDK.startWithConfig(config);
                _isConfigured = true;
            }
        }

        private void StopRoutine(AdType type)
        {
            // A missing key or a null coroutine is skipped, and Remove on an absent key does
            // nothing, so this can be called for any type.
            if (_routines.ContainsKey(type) && _routines[type] != null) RoutineRunnerService.StopCoroutine(_routines[type]);
            _routines.Remove(type);
        }

        /// <summary>
        /// Defers an SDK callback's work. It waits for two end-of-frame points, then polls every
        /// 0.2 s of real time while the context view is missing, until more than 3 seconds of
        /// Time.time have passed. It then queues the action whether or not the view appeared.
        /// </summary>
        private IEnumerator SafeRun(Action action)
        {
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            var time = Time.time;
            while ((ContextView == null || ContextView.transform == null) && Time.time - time <= 3) yield return new WaitForSecondsRealtime(0.2f);
            // Done is called straight after the action so the queue moves on to the next deferred
            // callback. The actions therefore run one per queue turn, in the order their waits
            // ended.
            ActionQueueService.Queue(() =>
            {
                action();
                ActionQueueService.Done();
            });
        }

        /// <summary>
        /// Of these callbacks, only OnInterstitialDismiss uses the network name.
        /// </summary>
        private void OnBannerReady(string network)
        {
            RoutineRunnerService.StartCoroutine(SafeRun(() =>
            {
                _isBannerReady = true;
                BannerAdReady.Dispatch(true);
                AdReady.Dispatch(AdType.Banner, true);
                // Show starts a new banner routine that replaces the finished load. The flag is
                // cleared afterwards in either case, so one load shows at most once.
                if (_showBannerWhenReady) Show(AdType.Banner);
                _showBannerWhenReady = false;
            }));
        }

        private void OnInterstitialReady(string network)
        {
            RoutineRunnerService.StartCoroutine(SafeRun(() =>
            {
                InterstitialAdReady.Dispatch(true);
                AdReady.Dispatch(AdType.Interstitial, true);
                if (_showInterstitialWhenReady) Show(AdType.Interstitial);
                _showInterstitialWhenReady = false;
            }));
        }

        /// <summary>
        /// A failure is reported through the ready signals with false, since there is no separate
        /// fail signal.
        /// </summary>
        private void OnInterstitialFail(string network)
        {
            RoutineRunnerService.StartCoroutine(SafeRun(() =>
            {
                InterstitialAdReady.Dispatch(false);
                AdReady.Dispatch(AdType.Interstitial, false);
            }));
        }

        private void OnInterstitialDismiss(string network)
        {
            RoutineRunnerService.StartCoroutine(SafeRun(() =>
            {
                InterstitialAdCompleted.Dispatch();
                // Success here means the SDK passed a non-null, non-empty network name; a dismiss
                // without one reports false.
                AdCompleted.Dispatch(AdType.Interstitial, !string.IsNullOrEmpty(network));
            }));
        }

        private void OnRewardedVideoReady(string network)
        {
            RoutineRunnerService.StartCoroutine(SafeRun(() =>
            {
                RewardedAdReady.Dispatch(true);
                AdReady.Dispatch(AdType.Rewarded, true);
                if (_showRewardedVideoWhenReady) Show(AdType.Rewarded);
                _showRewardedVideoWhenReady = false;
            }));
        }

        private void OnRewardedVideoFail(string network)
        {
            RoutineRunnerService.StartCoroutine(SafeRun(() =>
            {
                RewardedAdReady.Dispatch(false);
                AdReady.Dispatch(AdType.Rewarded, false);
            }));
        }

        private void OnRewardedVideoDismiss(string network)
        {
            RoutineRunnerService.StartCoroutine(SafeRun(() =>
            {
                // A dismissed rewarded video reports false, and only OnRewardedVideoComplete
                // reports true.
                RewardedAdCompleted.Dispatch(false);
                AdCompleted.Dispatch(AdType.Rewarded, false);
            }));
        }

        private void OnRewardedVideoComplete(string network)
        {
            RoutineRunnerService.StartCoroutine(SafeRun(() =>
            {
                RewardedAdCompleted.Dispatch(true);
                AdCompleted.Dispatch(AdType.Rewarded, true);
            }));
        }

        /// <summary>
        /// _isConfigured becomes true only after startWithConfig returns.
        /// </summary>
        private bool _isConfigured;
        private bool _isBannerReady;
        private bool _isBannerShowing;
        /// <summary>
        /// Set by a load that asked to show, and consumed by the matching ready callback; the two
        /// flags below work the same way.
        /// </summary>
        private bool _showBannerWhenReady;
        private bool _showInterstitialWhenReady;
        private bool _showRewardedVideoWhenReady;
        private Dictionary<AdType, Coroutine> _routines;
        private Dictionary<AdType, bool> _isBlocked;

        /// <summary>
        /// The first AdMostView found, set on the first check that finds one, before its IDs are
        /// validated.
        /// </summary>
        private AdMostView _view;
    }
}
