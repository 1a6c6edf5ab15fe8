/*
 * Drives the shop screen. It shows a loading view, hides the banner ad, and keeps every buy button
 * disabled or hidden until the in-app purchase service is ready. Once the service is ready, either
 * at once or on its initialized signal, UpdateProducts fills prices from the store catalog and
 * enables the matching buttons. If initialization fails, or is still unfinished after 60 seconds,
 * the shop closes with an alert. Buy shows the loading view again, and the completed or failed
 * purchase signals refresh the buttons and hide it.
 */
using Assets.Core.AdService.Enums;
using Assets.Core.AdService.Interfaces;
using Assets.Core.AudioService.Signals;
using Assets.Core.IAPService;
using Assets.Core.IAPService.Services.Interfaces;
using Assets.Core.LocalizationService.Services.Interfaces;
using Assets.Core.LocalizationService.Signals;
using Assets.Core.ViewManagerService.Services.Interfaces;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using Assets.StrangeIoC.scripts.strange.extensions.mediation.impl;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Assets.Main.Scripts.Views
{
    internal class IAPViewMediator : Mediator
    {
        /// <summary>
        /// Whether a banner ad was showing when the shop opened; it is read before the banner is
        /// hidden so that OnRemove can bring it back.
        /// </summary>
        private bool _bannerShown = false;
        [Inject]
        public IAPView View { set; get; }
        [Inject]
        public IViewManagerService ViewManagerService { set; get; }
        [Inject]
        public ILocalizationService LocalizationService { set; get; }
        [Inject]
        public LanguageChangedSignal LanguageChanged { set; get; }
        [Inject]
        public PlayAudioSignal PlayAudio { set; get; }
        [Inject]
        public IAdService AdService { set; get; }
        [Inject]
        public IIAPService IAPService { set; get; }
        [Inject]
        public IAPServiceInitializedSignal IAPServiceInitialized { set; get; }
        [Inject]
        public IAPServiceInitializeFailedSignal IAPServiceInitializeFailed { set; get; }
        [Inject]
        public PurchaseCompletedSignal PurchaseCompleted { set; get; }
        [Inject]
        public PurchaseFailedSignal PurchaseFailed { set; get; }
        [Inject]
        public PurchasesRestoredSignal PurchasesRestored { set; get; }
        [Inject]
        public IBreadcrumbsService BreadcrumbsService { set; get; }
        public override void OnRegister()
        {
            BreadcrumbsService.Add(View, false);
            // The loading view covers the shop until the store is ready. OnInitialized,
            // OnPurchaseCompleted, OnPurchaseFailed and OnInitializeFailed remove it.
            ViewManagerService.Get<LoadingView>(true);
            PurchaseCompleted.AddListener(OnPurchaseCompleted);
            PurchaseFailed.AddListener(OnPurchaseFailed);
            PurchasesRestored.AddListener(OnPurchasesRestored);
            LanguageChanged.AddListener(OnLanguageChanged);
            OnLanguageChanged(LocalizationService.GetCurrentLanguage());
            View.CloseButton.onClick.AddListener(OnCloseButtonClicked);
            _bannerShown = AdService.IsShowing(AdType.Banner);
            AdService.Hide(AdType.Banner);
            View.BuyButton1K.onClick.AddListener(() => Buy("com.dg.minirummi.diamonds.1k"));
            View.BuyButton8K.onClick.AddListener(() => Buy("com.dg.minirummi.diamonds.8k"));
            View.BuyButton35K.onClick.AddListener(() => Buy("com.dg.minirummi.diamonds.35k"));
            View.BuyButton10M.onClick.AddListener(() => Buy("com.dg.minirummi.diamonds.10m"));
            View.BuyButtonNoAds.onClick.AddListener(() => Buy("com.dg.minirummi.noads"));
            View.RestorePurchasesButton.onClick.AddListener(OnRestorePurchasesButtonClicked);
            // All purchase buttons start unusable, and the no-ads button starts hidden, so nothing
            // can be bought before UpdateProducts finds the product in the catalog.
            View.BuyButton1K.interactable = false;
            View.BuyButton8K.interactable = false;
            View.BuyButton35K.interactable = false;
            View.BuyButton10M.interactable = false;
            View.BuyButtonNoAds.gameObject.SetActive(false);
            View.RestorePurchasesButton.interactable = false;

            // If the service is already initialized, the products are shown at once. Otherwise the
            // mediator waits for whichever initialization signal fires first, with FailTimeout as
            // a fallback.
            if (IAPService.IsInited())
            {
                OnInitialized();
            }
            else
            {
                StartCoroutine(FailTimeout());
                IAPServiceInitialized.AddOnce(OnInitialized);
                IAPServiceInitializeFailed.AddOnce(OnInitializeFailed);
            }
        }
        private void OnRestorePurchasesButtonClicked()
        {
            IAPService.Restore();
        }
        /// <summary>
        /// Waits 60 seconds; if the store still reports that it is not initialized, closes this
        /// shop and shows the technical-problem alert. Nothing happens if initialization finished
        /// in the meantime.
        /// </summary>
        private IEnumerator FailTimeout()
        {
            yield return new WaitForSeconds(60);
            if (!IAPService.IsInited())
            {
                ViewManagerService.Destroy(View);
                ViewManagerService.Create<AlertView>().ContentText.text = LocalizationService._("There is a technical problem.\nPlease try again later.");
            }
        }
        /// <summary>
        /// A true status picks the restored message and false picks the nothing-to-restore one;
        /// either way the result appears in an alert.
        /// </summary>
        private void OnPurchasesRestored(bool status)
        {
            var text = LocalizationService._("Purchases restored!");
            if (!status)
            {
                text = LocalizationService._("There is nothing to restore!");
            }
            ViewManagerService.Create<AlertView>().ContentText.text = text;
        }

        /// <summary>
        /// Refreshing the products after a purchase hides the no-ads button once that product has a
        /// receipt. The loading view opened by Buy is then removed.
        /// </summary>
        private void OnPurchaseCompleted(Product product)
        {
            UpdateProducts();
            ViewManagerService.Destroy<LoadingView>();
        }
        /// <summary>
        /// The product's localized store title fills {0} in the failure alert.
        /// </summary>
        private void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
        {
            UpdateProducts();
            ViewManagerService.Create<AlertView>().ContentText.text = LocalizationService._("Failed to buy {0}.\nPlease try again later.", product.metadata.localizedTitle);
            ViewManagerService.Destroy<LoadingView>();
        }

        /// <summary>
        /// Looks the id up in the store controller's product collection and passes the result to
        /// the purchase service; the outcome arrives later through the purchase signals.
        /// </summary>
        private void Buy(string id)
        {
            PlayAudio.Dispatch(Sounds.Instance.UiClick);
            ViewManagerService.Get<LoadingView>(true);
            var product = IAPService.StoreController.products.WithID(id);
            IAPService.Buy(product);
        }
        private void OnInitialized()
        {
            // AddOnce detaches only the listener that fires, so both are removed here; this method
            // also runs directly from OnRegister.
            IAPServiceInitialized.RemoveListener(OnInitialized);
            IAPServiceInitializeFailed.RemoveListener(OnInitializeFailed);
            UpdateProducts();
            ViewManagerService.Destroy<LoadingView>();
        }
        private void UpdateProducts()
        {
            // Only products present in the catalog update their row, so a missing id leaves its
            // button disabled. The price label joins the localized price and the currency code:
            // "4.99" and "EUR" give "4.99 EUR".
            foreach (var product in IAPService.StoreController.products.all)
            {
                switch (product.definition.id)
                {
                    case "com.dg.minirummi.diamonds.1k":
                        View.PriceText1K.text = product.metadata.localizedPrice + " " + product.metadata.isoCurrencyCode;
                        View.BuyButton1K.interactable = true;
                        break;
                    case "com.dg.minirummi.diamonds.8k":
                        View.PriceText8K.text = product.metadata.localizedPrice + " " + product.metadata.isoCurrencyCode;
                        View.BuyButton8K.interactable = true;
                        break;
                    case "com.dg.minirummi.diamonds.35k":
                        View.PriceText35K.text = product.metadata.localizedPrice + " " + product.metadata.isoCurrencyCode;
                        View.BuyButton35K.interactable = true;
                        break;
                    case "com.dg.minirummi.diamonds.10m":
                        View.PriceText10M.text = product.metadata.localizedPrice + " " + product.metadata.isoCurrencyCode;
                        View.BuyButton10M.interactable = true;
                        break;
                    case "com.dg.minirummi.noads":
                        View.PriceTextNoAds.text = product.metadata.localizedPrice + " " + product.metadata.isoCurrencyCode;
                        // The no-ads button is shown only while the product has no receipt, so it
                        // disappears once bought.
                        View.BuyButtonNoAds.gameObject.SetActive(!product.hasReceipt);
                        break;
                }
            }
            // Restore becomes usable after the first catalog pass, whichever products were found.
            View.RestorePurchasesButton.interactable = true;
        }
        private void OnInitializeFailed(InitializationFailureReason reason)
        {
            ViewManagerService.Create<AlertView>().ContentText.text = LocalizationService._("There is a technical problem.\nPlease try again later.");
            ViewManagerService.Destroy<LoadingView>();
            ViewManagerService.Destroy<IAPView>();
        }

        /// <summary>
        /// Sets only the fixed labels; the price texts come from the store in UpdateProducts.
        /// </summary>
        private void OnLanguageChanged(SystemLanguage language)
        {
            View.TitleText.text = LocalizationService._("SHOP");
            View.PopularText.text = LocalizationService._("Popular");
            View.BestValueText.text = LocalizationService._("Best Value");
            View.RestorePurchasesButtonText.text = LocalizationService._("Restore Purchases");
        }
        private void OnCloseButtonClicked()
        {
            PlayAudio.Dispatch(Sounds.Instance.UiClick);
            ViewManagerService.Destroy<IAPView>();
        }

        /// <summary>
        /// Unsubscribes from every signal so late store events cannot touch the destroyed view. It
        /// reloads the banner at the top only if the banner was showing at open, then dispatches
        /// View.OnDestroyed.
        /// </summary>
        public override void OnRemove()
        {
            BreadcrumbsService.Pop(View);
            IAPServiceInitialized.RemoveListener(OnInitialized);
            IAPServiceInitializeFailed.RemoveListener(OnInitializeFailed);
            LanguageChanged.RemoveListener(OnLanguageChanged);
            PurchaseCompleted.RemoveListener(OnPurchaseCompleted);
            PurchaseFailed.RemoveListener(OnPurchaseFailed);
            PurchasesRestored.RemoveListener(OnPurchasesRestored);
            if (_bannerShown)
            {
                AdService.Load(AdType.Banner, AdPosition.Top, true);
            }
            View.OnDestroyed.Dispatch();
        }
    }
}
