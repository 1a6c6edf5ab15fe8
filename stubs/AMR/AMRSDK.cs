// Stand-in for the AdMost mediation SDK (AMR.AMRSDK, AMR.AMRSdkConfig; absent here): a load is ready on the next
// frame (it fails there when the SDK was not started); showing an interstitial or a rewarded video ends at once as
// watched (rewarded: complete, then dismiss). Nothing is drawn.
using System;
using AMR.Enums;
using UnityEngine;

namespace AMR
{
    public class AMRSdkConfig
    {
        public string ApplicationIdAndroid;
        public string ApplicationIdIOS;
        public string BannerIdAndroid;
        public string BannerIdIOS;
        public string InterstitialIdAndroid;
        public string InterstitialIdIOS;
        public string RewardedVideoIdAndroid;
        public string RewardedVideoIdIOS;
    }

    public static class AMRSDK
    {
        // The network name the callbacks report.
        private const string Network = "AMR";

        private static AMRSdkConfig _config;
        private static bool _interstitialReady;
        private static bool _rewardedVideoReady;
        private static Action<string> _onBannerReady;
        private static Action<string> _onInterstitialReady;
        private static Action<string> _onInterstitialFail;
        private static Action<string> _onInterstitialDismiss;
        private static Action<string> _onRewardedVideoReady;
        private static Action<string> _onRewardedVideoFail;
        private static Action<string> _onRewardedVideoDismiss;
        private static Action<string> _onRewardedVideoComplete;

        static AMRSDK()
        {
            PlayerLoop.ResetHooks.Add(() =>
            {
                _config = null;
                _interstitialReady = _rewardedVideoReady = false;
                _onBannerReady = _onInterstitialReady = _onInterstitialFail = _onInterstitialDismiss = null;
                _onRewardedVideoReady = _onRewardedVideoFail = _onRewardedVideoDismiss = _onRewardedVideoComplete = null;
            });
        }

        public static void startWithConfig(AMRSdkConfig config)
        {
            _config = config;
        }

        public static void setOnBannerReady(Action<string> callback) { _onBannerReady = callback; }
        public static void setOnInterstitialReady(Action<string> callback) { _onInterstitialReady = callback; }
        public static void setOnInterstitialFail(Action<string> callback) { _onInterstitialFail = callback; }
        public static void setOnInterstitialDismiss(Action<string> callback) { _onInterstitialDismiss = callback; }
        public static void setOnRewardedVideoReady(Action<string> callback) { _onRewardedVideoReady = callback; }
        public static void setOnRewardedVideoFail(Action<string> callback) { _onRewardedVideoFail = callback; }
        public static void setOnRewardedVideoDismiss(Action<string> callback) { _onRewardedVideoDismiss = callback; }
        public static void setOnRewardedVideoComplete(Action<string> callback) { _onRewardedVideoComplete = callback; }

        // The second argument changes nothing here.
        public static void loadBanner(AMRSDKBannerPosition position, bool flag)
        {
            Load(() => Call(_onBannerReady), null);
        }

        public static void loadInterstitial()
        {
            Load(() =>
            {
                _interstitialReady = true;
                Call(_onInterstitialReady);
            }, () => Call(_onInterstitialFail));
        }

        public static void loadRewardedVideo()
        {
            Load(() =>
            {
                _rewardedVideoReady = true;
                Call(_onRewardedVideoReady);
            }, () => Call(_onRewardedVideoFail));
        }

        public static bool isInterstitialReady() { return _interstitialReady; }
        public static bool isRewardedVideoReady() { return _rewardedVideoReady; }
        /// <summary>
        /// Both checks always return false in this stub, because a show runs its callbacks and
        /// returns within the same call; the SDK reports true while an ad is on screen.
        /// </summary>
        public static bool isInterstitialShowing() { return false; }
        public static bool isRewardedVideoShowing() { return false; }

        /// <summary>
        /// Showing and hiding the banner do nothing in this stub, whereas the SDK shows and hides
        /// the loaded banner.
        /// </summary>
        public static void showBanner() { }
        public static void hideBanner() { }

        public static void showInterstitial()
        {
            if (!_interstitialReady)
            {
                return;
            }
            _interstitialReady = false;
            Call(_onInterstitialDismiss);
        }

        public static void showRewardedVideo()
        {
            if (!_rewardedVideoReady)
            {
                return;
            }
            _rewardedVideoReady = false;
            Call(_onRewardedVideoComplete);
            Call(_onRewardedVideoDismiss);
        }

        public static void onPause() { }
        public static void onStop() { }
        public static void onStart() { }
        public static void onResume() { }

        private static void Load(Action ready, Action fail)
        {
            var started = _config != null;
            PlayerLoop.Post(() =>
            {
                if (started)
                {
                    ready();
                }
                else if (fail != null)
                {
                    fail();
                }
            });
        }

        private static void Call(Action<string> callback)
        {
            if (callback != null)
            {
                callback(Network);
            }
        }
    }
}
