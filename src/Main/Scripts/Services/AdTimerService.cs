using Assets.Core.AdService;
using Assets.Core.AdService.Enums;
using Assets.Core.AdService.Interfaces;
using Assets.Core.PersistenceService.Services.Interfaces;
using Assets.Main.Scripts.Models.Interfaces;
using Assets.Main.Scripts.Services.Interfaces;
using Assets.Main.Scripts.Services.Signals;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using DG.Tweening;
using Firebase.RemoteConfig;
using UnityEngine;

namespace Assets.Main.Scripts.Services
{
    public class AdTimerService : IAdTimerService
    {
        [Inject]
        public IPersistenceService PersistenceService { get; set; }
        
        [Inject]
        public AdTimerTickSignal AdTimerTick { get; set; }

        [Inject]
        public AdTimerDoneSignal AdTimerDone { get; set; }

        [Inject]
        public IAdService AdService { get; set; }

        [Inject]
        public InterstitialAdCompletedSignal InterstitialAdCompleted { get; set; }
        
        [Inject]
        public IApplicationModel ApplicationModel { get; set; }

        private Tween _timer = null;
        private bool _showable = false;
        private bool _show = false;
        private bool _bannerShowing = false;
        
        public int SecondsLeft
        {
            get
            {
                var defaultSeconds = 600;
                
#if ENV_DEV
                defaultSeconds = 120;
                #else
                defaultSeconds = FirebaseRemoteConfigHelper.IntValue(FirebaseRemoteConfig.GetValue(FirebaseConstants.RemoteConfig.AdTimer.Seconds));
                #endif
                
                return PersistenceService.GetInt("AdTimer", defaultSeconds);
            }
            private set
            {
                var seconds = value;
                if (seconds <= 0)
                    seconds = 0;
                
                PersistenceService.SetInt("AdTimer", seconds);
            }
        }

        public bool Continue(int level)
        {
            if (ApplicationModel.NoAds)
                return false;
            
            if (_timer != null)
                return true;
            
            var minLevel = 20;
            
#if ENV_DEV
            minLevel = 2;
            #else
            minLevel = FirebaseRemoteConfigHelper.IntValue(FirebaseRemoteConfig.GetValue(FirebaseConstants.RemoteConfig.AdTimer.MinimumLevel));
            #endif
            
            if (level < minLevel)
                return false;

            _timer = DOVirtual.DelayedCall(1, OnTick, true).SetLoops(-1);
            
            AdService.Load(AdType.Interstitial, false);
            
            return true;
        }

        public void Pause()
        {
            if (_timer == null)
                return;
            
            _timer.Kill();
            _timer = null;
        }

        public void Reset()
        {
            var defaultSeconds = 600;
            
#if ENV_DEV
            defaultSeconds = 120;
            #else
            defaultSeconds = FirebaseRemoteConfigHelper.IntValue(FirebaseRemoteConfig.GetValue(FirebaseConstants.RemoteConfig.AdTimer.Seconds));
            #endif
            
            SecondsLeft = defaultSeconds;
        }

        public void SetAdShowable(bool status)
        {
            _showable = status;
            if (_show && _showable)
                ShowAd();
        }

        private void OnTick()
        {
            if (ApplicationModel.NoAds)
            {
                if (_timer != null)
                {
                    _timer.Kill();
                    _timer = null;
                    
                    SecondsLeft = 0;
                    AdTimerTick.Dispatch(SecondsLeft);
                }

                return;
            }
            
            SecondsLeft--;
            
            AdTimerTick.Dispatch(SecondsLeft);
            
            if (SecondsLeft <= 0)
            {
                AdTimerDone.Dispatch();
                if (_showable)
                    ShowAd();
                else
                    _show = true;
                
                Reset();
            }
        }

        private void ShowAd()
        {
          Debug.LogError("AdTimerService.ShowAd");
            _show = false;

            _bannerShowing = AdService.IsShowing(AdType.Banner);
            AdService.Hide(AdType.Banner);
            
            InterstitialAdCompleted.AddListener(OnInterstitialAdCompleted);
            AdService.Load(AdType.Interstitial, true);
        }

        private void OnInterstitialAdCompleted()
        {
            if (_bannerShowing)
                AdService.Load(AdType.Banner, AdPosition.Top, true);
        }
    }
}
