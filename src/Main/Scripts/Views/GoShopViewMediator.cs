/*
 * Runs the diamonds popup. It offers a rewarded video, whose button is enabled only when the timer
 * service reports ready, and a way into the in-app purchase view. While the video is not ready,
 * _rewardedTimer counts the remaining time down in the timer text and refreshes the button when it
 * reaches zero. Every exit dispatches PauseGame with false, either at once or, for the purchase
 * view, when that view is destroyed. OnRemove kills the countdown.
 */
using Assets.Core.AnalyticsService.Services.Interfaces;
using Assets.Core.AudioService.Signals;
using Assets.Core.LocalizationService.Services.Interfaces;
using Assets.Core.LocalizationService.Signals;
using Assets.Core.ViewManagerService.Services.Interfaces;
using Assets.Main.Scripts.Services.Interfaces;
using Assets.Main.Scripts.Signals;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using Assets.StrangeIoC.scripts.strange.extensions.mediation.impl;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.Scripts.Views
{
    internal class GoShopViewMediator : Mediator
    {
        /// <summary>
        /// The countdown tween. At most one exists, because UpdateWatchVideoButton kills the old
        /// one before it builds a new one.
        /// </summary>
        private Tweener _rewardedTimer;

        [Inject] public GoShopView View { get; set; }
        [Inject] public IViewManagerService ViewManagerService { get; set; }
        [Inject] public PlayAudioSignal PlayAudio { get; set; }
        [Inject] public ILocalizationService LocalizationService { get; set; }
        [Inject] public LanguageChangedSignal LanguageChanged { get; set; }
        [Inject] public PauseGameSignal PauseGame { get; set; }
        [Inject] public IRewardedVideoTimerService RewardedVideoTimerService { get; set; }
        [Inject] public IBreadcrumbsService BreadcrumbsService { get; set; }
        [Inject] public IAnalyticsService AnalyticsService { get; set; }

        public override void OnRegister()
        {
            BreadcrumbsService.Add(View, false);

            LanguageChanged.AddListener(OnLanguageChanged);
            OnLanguageChanged(LocalizationService.GetCurrentLanguage());

            // Tapping the overlay behaves exactly like the close button.
            View.OverlayButton.onClick.AddListener(OnCloseButtonClicked);
            View.CloseButton.onClick.AddListener(OnCloseButtonClicked);

            View.WatchVideoButton.interactable = RewardedVideoTimerService.IsReady;
            View.TimerContainer.SetActive(!RewardedVideoTimerService.IsReady);

            UpdateWatchVideoButton();

            View.WatchVideoButton.onClick.AddListener(OnWatchVideoButtonClicked);
            View.MoreDiamondsButton.onClick.AddListener(OnMoreDiamondsButton);
        }

        private void OnLanguageChanged(SystemLanguage language)
        {
            View.TitleText.text = LocalizationService._("Diamonds");
            View.DescriptionText.text = LocalizationService._("Need More Diamonds");
            View.WatchVideoText.text = LocalizationService._("Watch a Video");
            View.MoreDiamondsText.text = LocalizationService._("More Diamonds");
        }

        private void OnMoreDiamondsButton()
        {
            ViewManagerService.Destroy(View);
            AnalyticsService.Router.LogCustom("game_iap_view");

            var iapView = ViewManagerService.Create<IAPView>();
            // PauseGame(false) is held back until the purchase view is destroyed, not sent when
            // this popup closes.
            iapView.OnDestroyed.AddListener(() => { PauseGame.Dispatch(false); });
        }

        private void OnWatchVideoButtonClicked()
        {
            PauseGame.Dispatch(false);
            ViewManagerService.Destroy(View);

            // Invokes the click on the in-game rewarded video button, so the video runs through
            // that button's own handler rather than from here.
            ViewManagerService.GetOnly<IngameView>().RewardedVideoButton.onClick.Invoke();
        }

        private void OnCloseButtonClicked()
        {
            PlayAudio.Dispatch(Sounds.Instance.UiClick);
            ViewManagerService.Destroy<GoShopView>();
            PauseGame.Dispatch(false);
        }

        private void UpdateWatchVideoButton()
        {
            // Killed first so that a refresh, including one started from the tween's own callback,
            // never leaves two countdowns running.
            KillRewardedTimer();

            View.WatchVideoRewardText.text = "+" + RewardedVideoTimerService.GetReward();
            View.WatchVideoButton.interactable = RewardedVideoTimerService.IsReady;
            View.TimerContainer.SetActive(!RewardedVideoTimerService.IsReady);

            if (RewardedVideoTimerService.IsReady)
            {
                return;
            }

            // The tween lasts the remaining seconds, but its value is ignored; each update reads
            // the real time left from the service instead.
            var totalSeconds = (float)RewardedVideoTimerService.TimeLeft.TotalSeconds;

            int minutes;
            int seconds;
            ReadTimeLeft(out minutes, out seconds);
            // Set at once so the timer is not blank before the first tween update.
            View.TimerText.text = FormatTime(minutes, seconds);

            _rewardedTimer = DOVirtual
                .Float(0, totalSeconds, totalSeconds, (val) =>
                {
                    ReadTimeLeft(out minutes, out seconds);

                    // When the display reaches 00:00 the refresh runs again. If the service is
                    // ready, the button is enabled and the timer hidden; otherwise a new countdown
                    // starts for what remains.
                    if (minutes == 0 && seconds == 0)
                    {
                        UpdateWatchVideoButton();
                    }

                    View.TimerText.text = FormatTime(minutes, seconds);
                })
                .OnComplete(UpdateWatchVideoButton);
        }

        private void ReadTimeLeft(out int minutes, out int seconds)
        {
            var timeLeft = RewardedVideoTimerService.TimeLeft;
            // Whole minutes come from TotalMinutes and the seconds from the seconds component,
            // both clamped at 0. With 125.7 s left this gives 2 and 5, shown as 02:05, and a
            // negative span gives 00:00.
            minutes = Mathf.Max(0, Mathf.FloorToInt((float)timeLeft.TotalMinutes));
            seconds = Mathf.Max(0, Mathf.FloorToInt(timeLeft.Seconds));
        }

        private static string FormatTime(int minutes, int seconds)
        {
            // PadLeft only adds zeros, so 125 minutes shows as 125 and is not cut.
            return minutes.ToString().PadLeft(2, '0') + ":" + seconds.ToString().PadLeft(2, '0');
        }

        private void KillRewardedTimer()
        {
            if (_rewardedTimer != null)
            {
                _rewardedTimer.Kill();
                _rewardedTimer = null;
            }
        }

        public override void OnRemove()
        {
            BreadcrumbsService.Pop(View);

            KillRewardedTimer();

            LanguageChanged.RemoveListener(OnLanguageChanged);
        }
    }
}
