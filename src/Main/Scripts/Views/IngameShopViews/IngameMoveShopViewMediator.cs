/*
 * Runs the in-game moves shop panel. Four buttons lead to two store products, a diamond purchase
 * and a rewarded-ad reward, and the panel's labels follow language, ad readiness and store prices.
 * OnRegister subscribes to the injected signals and fills the labels. It then refreshes prices at
 * once, or waits for the IAP service to initialize. Store purchases request a LoadingView, which
 * OnPurchaseCompleted or OnPurchaseFailed later destroys. The rewarded path saves the banner state
 * in _bannerShowing so OnRewardedAdCompleted can restore it. Every reward path ends in
 * AnimatePurchase.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Assets.Main.Scripts.Models.Interfaces;
using Assets.Core.LocalizationService.Services.Interfaces;
using Assets.Core.IAPService;
using Assets.Core.IAPService.Services.Interfaces;
using Assets.Core.AudioService.Signals;
using Assets.Core.LocalizationService.Signals;
using Assets.Core.AdService;
using Assets.Core.AdService.Interfaces;
using Firebase.RemoteConfig;
using Assets.Main.Scripts.Services;
using Assets.Core.AdService.Enums;
using Assets.Core.AnalyticsService.Services.Interfaces;
using TMPro;
using UnityEngine.Events;
using Assets.Core.ViewManagerService.Services.Interfaces;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using Assets.StrangeIoC.scripts.strange.extensions.mediation.impl;

namespace Assets.Main.Scripts.Views.IngameShopViews
{
    class IngameMoveShopViewMediator : Mediator
    {
        [Inject]
        public IngameMoveShopView View { get; set; }

        [Inject]
        public ILocalizationService LocalizationService { get; set; }

        [Inject]
        public IAdService AdService { get; set; }

        [Inject]
        public IApplicationModel ApplicationModel { get; set; }

        [Inject]
        public IViewManagerService ViewManagerService { get; set; }

        [Inject]
        public IIAPService IAPService { get; set; }

        [Inject]
        public IAPServiceInitializedSignal IAPServiceInitialized { get; set; }

        [Inject]
        public PurchaseCompletedSignal PurchaseCompleted { get; set; }

        [Inject]
        public PurchaseFailedSignal PurchaseFailed { get; set; }

        [Inject]
        public PlayAudioSignal PlayAudio { get; set; }

        [Inject]
        public LanguageChangedSignal LanguageChanged { get; set; }

        [Inject]
        public RewardedAdCompletedSignal RewardedAdCompleted { get; set; }

        [Inject]
        public RewardedAdReadySignal RewardedAdReady { get; set; }

        [Inject]
        public IAnalyticsService AnalyticsService { get; set; }

        /// <summary>
        /// Set in Buy2 before the banner is hidden, and read in OnRewardedAdCompleted to decide
        /// whether to reload the banner.
        /// </summary>
        private bool _bannerShowing;

        /// <summary>
        /// Buy5's move count and diamond cost; OnRegister overwrites both defaults from remote
        /// config.
        /// </summary>
        private int _count = 5;

        private int _price = 250;

        public override void OnRegister()
        {
            LanguageChanged.AddListener(OnLanguageChanged);
            RewardedAdReady.AddListener(OnRewardedAdReady);
            PurchaseCompleted.AddListener(OnPurchaseCompleted);
            PurchaseFailed.AddListener(OnPurchaseFailed);

            // Invoked once by hand so the tags and ad button are right before any signal fires.
            OnLanguageChanged(LocalizationService.GetCurrentLanguage());
            OnRewardedAdReady(AdService.IsReady(AdType.Rewarded));

            View.Button100.onClick.AddListener(Buy100);
            View.ButtonInfinite.onClick.AddListener(BuyInfinite);
            View.Button5.onClick.AddListener(Buy5);
            View.Button2.onClick.AddListener(Buy2);

            // Prices can only be read from an initialized store controller, so otherwise
            // OnInitialized waits for the init signal once.
            if (IAPService.IsInited())
            {
                OnInitialized();
            }
            else
            {
                IAPServiceInitialized.AddOnce(OnInitialized);
            }

            // The labels are written only after these reads, so a count of 5 shows as "+5".
            _count = FirebaseRemoteConfigHelper.IntValue(FirebaseRemoteConfig.GetValue(FirebaseConstants.RemoteConfig.IngameShop.TrashCount));
            _price = FirebaseRemoteConfigHelper.IntValue(FirebaseRemoteConfig.GetValue(FirebaseConstants.RemoteConfig.IngameShop.TrashPrice));
            View.Price5.text = _price.ToString();
            View.Label5.text = "+" + _count;

            // Preloads with false; Buy2 calls Load with true and then waits on
            // RewardedAdCompleted.
            AdService.Load(AdType.Rewarded, false);
        }

        /// <summary>
        /// Reached directly or through the signal; the RemoveListener is harmless in both cases.
        /// </summary>
        private void OnInitialized()
        {
            IAPServiceInitialized.RemoveListener(OnInitialized);
            UpdateProducts();
            ViewManagerService.Destroy<LoadingView>();
        }

        /// <summary>
        /// The signal reports every store product, so ids outside this panel return early. A match
        /// refreshes prices and closes the LoadingView from Buy100 or BuyInfinite. It then animates
        /// 100, or 9999999 for the infinite product; ApplicationModel is not touched here.
        /// </summary>
        private void OnPurchaseCompleted(Product product)
        {
            if (product.definition.id != "com.dg.minirummi.moves.infinite" &&
                product.definition.id != "com.dg.minirummi.moves.100")
            {
                return;
            }
            UpdateProducts();
            ViewManagerService.Destroy<LoadingView>();
            int amount = 100;
            if (product.definition.id == "com.dg.minirummi.moves.infinite")
            {
                amount = 9999999;
            }
            AnimatePurchase(amount);
        }

        /// <summary>
        /// Uses the same id filter as OnPurchaseCompleted, and ignores the failure reason. The
        /// alert names the product by its store-localized title.
        /// </summary>
        private void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
        {
            if (product.definition.id != "com.dg.minirummi.moves.infinite" &&
                product.definition.id != "com.dg.minirummi.moves.100")
            {
                return;
            }
            UpdateProducts();
            ViewManagerService.Destroy<LoadingView>();
            var alertView = ViewManagerService.Create<AlertView>();
            alertView.ContentText.text = LocalizationService._("Failed to buy {0}.\nPlease try again later.", product.metadata.localizedTitle);
        }

        /// <summary>
        /// Each price is written as localized price plus ISO code, e.g. "0.99 USD"; other ids are
        /// skipped. It needs an initialized store controller.
        /// </summary>
        private void UpdateProducts()
        {
            foreach (var product in IAPService.StoreController.products.all)
            {
                switch (product.definition.id)
                {
                    case "com.dg.minirummi.moves.100":
                        View.Price100.text = product.metadata.localizedPrice + " " + product.metadata.isoCurrencyCode;
                        break;
                    case "com.dg.minirummi.moves.infinite":
                        View.PriceInfinite.text = product.metadata.localizedPrice + " " + product.metadata.isoCurrencyCode;
                        break;
                }
            }
        }

        /// <summary>
        /// The language argument is unused; both tags are re-read through LocalizationService._.
        /// </summary>
        private void OnLanguageChanged(SystemLanguage language)
        {
            View.Tag100.text = LocalizationService._("Popular");
            View.TagInfinite.text = LocalizationService._("Best Value");
        }

        /// <summary>
        /// When no rewarded ad is ready, the button is disabled and tinted with the inactive color.
        /// </summary>
        private void OnRewardedAdReady(bool status)
        {
            View.Button2.interactable = status;
            View.ButtonImage2.color = status ? View.Button2ActiveColor : View.Button2DeactiveColor;
        }

        /// <summary>
        /// Before IAP initialization this shows an alert with an empty product name and requests no
        /// LoadingView.
        /// </summary>
        private void Buy100()
        {
            PlayAudio.Dispatch(Sounds.Instance.UiClick);
            if (!IAPService.IsInited())
            {
                var alertView = ViewManagerService.Create<AlertView>();
                alertView.ContentText.text = LocalizationService._("Failed to buy {0}.\nPlease try again later.", string.Empty);
                return;
            }
            ViewManagerService.Get<LoadingView>();
            Product product = IAPService.StoreController.products.WithID("com.dg.minirummi.moves.100");
            IAPService.Buy(product);
        }

        private void BuyInfinite()
        {
            PlayAudio.Dispatch(Sounds.Instance.UiClick);
            if (!IAPService.IsInited())
            {
                var alertView = ViewManagerService.Create<AlertView>();
                alertView.ContentText.text = LocalizationService._("Failed to buy {0}.\nPlease try again later.", string.Empty);
                return;
            }
            ViewManagerService.Get<LoadingView>();
            Product product = IAPService.StoreController.products.WithID("com.dg.minirummi.moves.infinite");
            IAPService.Buy(product);
        }

        /// <summary>
        /// With a price of 250, a balance of 300 becomes 50 and Moves grows by _count. A balance of
        /// 200 instead logs "game_iap_view" and opens IAPView, changing nothing.
        /// </summary>
        private void Buy5()
        {
            PlayAudio.Dispatch(Sounds.Instance.UiClick);
            if (ApplicationModel.Diamonds < _price)
            {
                AnalyticsService.Router.LogCustom("game_iap_view", null);
                ViewManagerService.Create<IAPView>();
                return;
            }

            ApplicationModel.Diamonds -= _price;
            ApplicationModel.Moves += _count;

            AnimatePurchase(_count);
        }

        /// <summary>
        /// When no ad is ready, a tap only refreshes the button. Otherwise the completion listener
        /// is added before Load(true), so a completion raised during that call is still caught.
        /// </summary>
        private void Buy2()
        {
            PlayAudio.Dispatch(Sounds.Instance.UiClick);
            if (!AdService.IsReady(AdType.Rewarded))
            {
                OnRewardedAdReady(AdService.IsReady(AdType.Rewarded));
                return;
            }

            _bannerShowing = AdService.IsShowing(AdType.Banner);

            AdService.Hide(AdType.Banner);

            ViewManagerService.Get<LoadingView>();

            RewardedAdCompleted.AddListener(OnRewardedAdCompleted);
            AdService.Load(AdType.Rewarded, true);
        }

        /// <summary>
        /// Unsubscribes itself, so it runs once per Buy2. A reload is scheduled 3 seconds later,
        /// the button and LoadingView are updated, and a banner that was visible returns at the
        /// top. Only success adds 2 moves.
        /// </summary>
        private void OnRewardedAdCompleted(bool success)
        {
            DOVirtual.DelayedCall(3.0f, delegate
            {
                AdService.Load(AdType.Rewarded, false);
            });

            RewardedAdCompleted.RemoveListener(OnRewardedAdCompleted);

            OnRewardedAdReady(AdService.IsReady(AdType.Rewarded));

            ViewManagerService.Destroy<LoadingView>();

            if (_bannerShowing)
            {
                AdService.Load(AdType.Banner, AdPosition.Top, false);
            }

            if (!success)
            {
                return;
            }

            ApplicationModel.Moves += 2;

            AnimatePurchase(2);
        }

        /// <summary>
        /// After one second, a RewardView carries amount from Vector2.zero to IngameView's
        /// MoveButton. The target stays Vector2.zero if no IngameView is found.
        /// </summary>
        private void AnimatePurchase(int amount)
        {
            DOVirtual.DelayedCall(1.0f, delegate
            {

                Vector2 position = Vector2.zero;
                var gameView = ViewManagerService.GetOnly<IngameView>();
                if (gameView != null)
                {
                    position = gameView.MoveButton.transform.position;
                }

                var rewardView = ViewManagerService.Create<RewardView>();
                if (View.AnimationPrefab != null)
                {
                    rewardView.Prefab = View.AnimationPrefab;
                }
                rewardView.Run(Vector2.zero, position, amount);

            });
        }

        /// <summary>
        /// Also drops OnInitialized and OnRewardedAdCompleted, which may still be pending from
        /// OnRegister or Buy2.
        /// </summary>
        public override void OnRemove()
        {
            LanguageChanged.RemoveListener(OnLanguageChanged);
            RewardedAdReady.RemoveListener(OnRewardedAdReady);
            PurchaseCompleted.RemoveListener(OnPurchaseCompleted);
            PurchaseFailed.RemoveListener(OnPurchaseFailed);
            IAPServiceInitialized.RemoveListener(OnInitialized);
            RewardedAdCompleted.RemoveListener(OnRewardedAdCompleted);
        }
    }
}
