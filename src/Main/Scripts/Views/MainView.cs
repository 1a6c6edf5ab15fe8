/*
 * Main menu screen: MainView holds the scene references and MainViewMediator wires them to the
 * game's services and signals. On registration the mediator subscribes to language, diamond,
 * level, daily bonus and push notification signals, draws their current values, starts the logo
 * animation and begins refetching remote config on a timer. Pop-up windows go through
 * WindowQueueService, which is paused while the menu is disabled, and diamond counter animations
 * go through DiamondQueueService; each queued action calls Done when it finishes so the next can
 * run. OnRemove stops the timers, unsubscribes and destroys both queues.
 */
using System;
using System.Collections.Generic;
using Assets.Core.ActionQueueService.Services.Interfaces;
using Assets.Core.AdService.Enums;
using Assets.Core.AdService.Interfaces;
using Assets.Core.AnalyticsService.Services.Interfaces;
using Assets.Core.AudioService.Services.Interfaces;
using Assets.Core.AudioService.Signals;
using Assets.Core.LocalizationService.Services.Interfaces;
using Assets.Core.LocalizationService.Signals;
using Assets.Core.OneSignalService;
using Assets.Core.PersistenceService.Services.Interfaces;
using Assets.Core.ViewManagerService.Services.Interfaces;
using Assets.Main.Scripts.Models;
using Assets.Main.Scripts.Models.Interfaces;
using Assets.Main.Scripts.Services;
using Assets.Main.Scripts.Services.Interfaces;
using Assets.Main.Scripts.Signals;
using Assets.Main.Scripts.Views.LeaderboardViews;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using Assets.StrangeIoC.scripts.strange.extensions.mediation.impl;
using DG.Tweening;
using Firebase.RemoteConfig;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.Scripts.Views
{
    class MainView : View
    {
        [Header("Top")]
        public GameObject TopContainer;
        
        [Space(5)]
        public GameObject LevelContainer;
        public TextMeshProUGUI LevelLabelText;
        public TextMeshProUGUI LevelText;

        [Space(5)]
        public RectTransform LogoContainer;
        public RectTransform LogoPart1;
        public RectTransform LogoPart2;

        [Space(20)][Header("Center")]
        public Button PlayButton;

        [Space(15)]
        public Button InAppPurchaseButton;
        public TextMeshProUGUI DiamondsText;

        [Header("Leaderboards")]
        public Button LeaderboardsButton;
        public GameObject Leaderboards;
        public TextMeshProUGUI LeaderboardsText;
    }

    class MainViewMediator : Mediator
    {
        [Inject]
        public MainView View { get; set; }

        [Inject]
        public IApplicationModel ApplicationModel { get; set; }

        [Inject]
        public IPersistenceService PersistenceService { get; set; }

        [Inject]
        public IViewManagerService ViewManagerService { get; set; }

        [Inject]
        public IBreadcrumbsService BreadcrumbsService { get; set; }

        [Inject]
        public ILocalizationService LocalizationService { get; set; }

        [Inject]
        public IAdService AdService { get; set; }

        [Inject]
        public LanguageChangedSignal LanguageChanged { get; set; }

        [Inject]
        public CreateGameSignal CreateGame { get; set; }

        [Inject]
        public DiamondsChangedSignal DiamondsChanged { get; set; }

        [Inject]
        public MaxLevelChangedSignal MaxLevelChanged { get; set; }

        [Inject]
        public IDailyBonusService DailyBonusService { get; set; }

        [Inject]
        public Services.Signals.DailyBonusReadySignal DailyBonusReady { get; set; }

        [Inject]
        public Services.Signals.DailyBonusCollectedSignal DailyBonusCollected { get; set; }

        [Inject]
        public PlayAudioSignal PlayAudio { get; set; }

        [Inject]
        public IAnalyticsService AnalyticsService { get; set; }

        [Inject]
        public IActionQueueService WindowQueueService { get; set; }

        [Inject]
        public IActionQueueService DiamondQueueService { get; set; }

        [Inject]
        public Core.OneSignalService.OneSignalNotificationSignal OneSignalNotification { get; set; }

        [Inject]
        public FetchFirebaseRemoteConfigSignal FetchFirebaseRemoteConfig { get; set; }

        /// <summary>
        /// Repeating tween that dispatches FetchFirebaseRemoteConfig; killed in OnRemove.
        /// </summary>
        private Tween _remoteConfigFetcher;

        /// <summary>
        /// Pending 10-second daily bonus retry; holds only the most recently scheduled one.
        /// </summary>
        private Tween _dailyBonusRetry;

        public override void OnRegister()
        {
            // Registers with the view manager and adds the view to the breadcrumbs; OnRemove pops
            // it again.
            ViewManagerService.Register(View);
            BreadcrumbsService.Add(View, true);

            LanguageChanged.AddListener(OnLanguageChanged);
            DiamondsChanged.AddListener(OnDiamondsChanged);
            MaxLevelChanged.AddListener(OnMaxLevelChanged);
            DailyBonusReady.AddListener(OnDailyBonusStatusChanged);
            DailyBonusCollected.AddListener(OnDailyBonusStatusChanged);
            OneSignalNotification.AddListener(OnOneSignalNotification);

            // OnDiamondsChanged animates from the number in this label, so seeding it with 0 makes
            // the first update count up from 0 to the current total.
            View.DiamondsText.text = "0";

            OnLanguageChanged(LocalizationService.GetCurrentLanguage());
            OnDiamondsChanged(ApplicationModel.Diamonds);
            OnMaxLevelChanged(ApplicationModel.MaxLevel);
            // Runs the daily bonus check once at start as well as on each ready or collected
            // signal.
            OnDailyBonusStatusChanged(DailyBonusService.Day);

            View.PlayButton.onClick.AddListener(OnPlayButtonClicked);
            View.InAppPurchaseButton.onClick.AddListener(OnInAppPurchaseButtonClicked);
            View.LeaderboardsButton.onClick.AddListener(OnLeaderboardsButtonClicked);

            AnimateLogo();

            AdService.Hide(AdType.Banner);

            // Both queues are initialised here and destroyed in OnRemove.
            WindowQueueService.Init();
            DiamondQueueService.Init();

            // Dispatches FetchFirebaseRemoteConfig every 600 seconds, the first time after 600,
            // looping until killed.
            _remoteConfigFetcher = DOVirtual.DelayedCall(600, () => FetchFirebaseRemoteConfig.Dispatch()).SetLoops(-1);
        }

        private void OnOneSignalNotification(OSNotification notification, bool opened)
        {
            // While the menu is inactive the notification is ignored and not cleared.
            if (!View.gameObject.activeSelf)
                return;

            // Notifications without a "type" entry in their additional data are cleared without
            // showing anything.
            if (notification == null || notification.payload == null || notification.payload.additionalData == null ||
                notification.payload.additionalData.Count == 0 || !notification.payload.additionalData.ContainsKey("type"))
            {
                OneSignal.ClearOneSignalNotifications();
                return;
            }

            // Only "challenge" opens a window; any other type just falls through to clearing the
            // notifications.
            switch (notification.payload.additionalData["type"].ToString())
            {
                case "challenge":
                    // The challenge window is queued behind other windows and gets the
                    // notification's data with a Facebook leaderboard type and no VO; its
                    // destruction releases the queue.
                    WindowQueueService.Queue(
                    () =>
                    {
                        var view = ViewManagerService.Create<ChallengeLoseView>();
                        view.Type = LeaderboardType.Facebook;
                        view.Vo = null;
                        view.NotificationData = notification.payload.additionalData;
                        view.OnDestroyed.AddOnce(() => WindowQueueService.Done());
                    });
                    break;
            }

            OneSignal.ClearOneSignalNotifications();
        }

        public override void OnEnabled()
        {
            // Returning to the menu hides the banner, re-enables Play, which its click disabled,
            // and resumes queued windows.
            AdService.Hide(AdType.Banner);
            View.PlayButton.interactable = true;
            WindowQueueService.Pause(false);
        }

        public override void OnDisabled()
        {
            // Queued windows wait until the menu is enabled again.
            WindowQueueService.Pause(true);
        }

        private void AnimateLogo()
        {
            // Each logo part keeps its y but is moved to x = -620 or x = 620, then tweens back to
            // its saved position over 1 s after a 0.2 s delay.
            var pos = View.LogoPart1.anchoredPosition;

            View.LogoPart1.anchoredPosition = new Vector2(-620, pos.y);
            View.LogoPart1.DOAnchorPos(pos, 1).SetEase(Ease.OutBack).SetDelay(0.2f);

            pos = View.LogoPart2.anchoredPosition;

            View.LogoPart2.anchoredPosition = new Vector2(620, pos.y);
            View.LogoPart2.DOAnchorPos(pos, 1).SetEase(Ease.OutBack).SetDelay(0.2f);
        }

        private void OnDailyBonusStatusChanged(int day)
        {
            // Nothing happens unless the service reports a collectable bonus; the day argument is
            // only passed on to a retry.
            if (!DailyBonusService.IsCollectable)
                return;

            var windowAction = new Action(() =>
            {
                var view = ViewManagerService.Get<DailyBonusView>();
                view.OnDestroyed.AddOnce(() => WindowQueueService.Done());
            });

            // With the menu active, a bonus arriving in the first 10 seconds after startup is
            // retried 10 seconds later, e.g. a signal at 4 s rechecks at 14 s and is then queued;
            // with the menu inactive the window opens at once without queueing.
            if (View.gameObject.activeSelf)
            {
                if (Time.time < 10)
                {
                    _dailyBonusRetry = DOVirtual.DelayedCall(10, () => OnDailyBonusStatusChanged(day));
                }
                else
                {
                    WindowQueueService.Queue(windowAction);
                }
            }
            else
            {
                windowAction();
            }
        }

        private void OnDiamondsChanged(int diamonds)
        {
            DiamondQueueService.Queue(() =>
            {
                // The "0" prefix lets an empty label parse as 0, e.g. "" gives 0 and "45" gives
                // 45.
                var start = int.Parse("0" + View.DiamondsText.text);

                // The target is read from the model when the action runs, not from the signal
                // argument, so the last queued animation ends on the latest total; rounding up
                // shows e.g. 45.2 as 46 while counting from 45 to 65.
                DOVirtual.Float(start, ApplicationModel.Diamonds, 1, (value) =>
                {
                    View.DiamondsText.text = Mathf.CeilToInt(value).ToString();
                })
                .OnComplete(() => DiamondQueueService.Done());
            });
        }

        private void OnMaxLevelChanged(int maxLevel)
        {
            View.LevelText.text = maxLevel.ToString();
        }

        private void OnLanguageChanged(SystemLanguage language)
        {
            View.LevelLabelText.text = LocalizationService._("Level");
            View.LeaderboardsText.text = LocalizationService._("LEADERBOARDS");
        }

        private void OnPlayButtonClicked()
        {
            AnalyticsService.Router.LogCustom("playClicked", new Dictionary<string, object>()
            {
                { "gameIndex", ApplicationModel.GameCount },
                { "sessionIndex", ApplicationModel.SessionCount }
            });

            // Requests the loading view from the view manager while the game is created.
            ViewManagerService.Get<LoadingView>();

            // Play stays disabled until OnEnabled, so extra taps cannot dispatch CreateGame again.
            View.PlayButton.interactable = false;

            PlayAudio.Dispatch(Sounds.Instance.UiClick, 1f);

            CreateGame.Dispatch();
        }

        private void OnInAppPurchaseButtonClicked()
        {
            AnalyticsService.Router.LogCustom("main_iap_view", null);
            PlayAudio.Dispatch(Sounds.Instance.UiClick, 1f);
            ViewManagerService.Create<IAPView>();
        }

        private void OnLeaderboardsButtonClicked()
        {
            AnalyticsService.Router.LogCustom("leaderboardClicked", new Dictionary<string, object>()
            {
                { "gameIndex", ApplicationModel.GameCount },
                { "sessionIndex", ApplicationModel.SessionCount }
            });

            // The button is hidden and the leaderboards panel slides to y = 0 over 0.5 s.
            View.LeaderboardsButton.gameObject.SetActive(false);

            PlayAudio.Dispatch(Sounds.Instance.UiClick, 1f);

            View.Leaderboards.SetActive(true);
            View.Leaderboards.GetComponent<RectTransform>().DOAnchorPosY(0, 0.5f);
        }

        public override void OnRemove()
        {
            // Stops the remote config loop and any pending daily bonus retry, so neither fires
            // after the mediator is gone.
            if (_remoteConfigFetcher != null)
            {
                _remoteConfigFetcher.Kill();
                _remoteConfigFetcher = null;
            }

            if (_dailyBonusRetry != null)
            {
                _dailyBonusRetry.Kill();
                _dailyBonusRetry = null;
            }

            LanguageChanged.RemoveListener(OnLanguageChanged);
            DiamondsChanged.RemoveListener(OnDiamondsChanged);
            MaxLevelChanged.RemoveListener(OnMaxLevelChanged);
            DailyBonusReady.RemoveListener(OnDailyBonusStatusChanged);
            DailyBonusCollected.RemoveListener(OnDailyBonusStatusChanged);
            OneSignalNotification.RemoveListener(OnOneSignalNotification);

            BreadcrumbsService.Pop(View);

            WindowQueueService.Destroy();
            DiamondQueueService.Destroy();
        }
    }
}
