/*
 * Wraps Unity IAP for the rest of the app. After injection it creates a listener component under
 * the context view and subscribes to the four signals that carry the store's callbacks. Products
 * must be added before Init, which hands the listener and the collected product configuration to
 * UnityPurchasing. A successful initialization stores the controller and extensions that Buy
 * needs. Each processed purchase has its receipt checked locally and is reported as completed, or
 * as failed with SignatureInvalid. Once Deconstruct runs, the _destroyed flag turns every callback
 * and PostConstruct into a no-op.
 */
using System;
using Assets.Core.IAPService.Services.Interfaces;
using Assets.Core.IAPService.Views;
using Assets.StrangeIoC.scripts.strange.extensions.context.api;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

namespace Assets.Core.IAPService.Services
{
    public class IAPService : IIAPService
    {
        #region Properties

        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject ContextView { get; set; }
        
        [Inject]
        public IAPServiceInitializedSignal IAPServiceInitialized { get; set; }

        [Inject]
        public IAPServiceInitializeFailedSignal IAPServiceInitializeFailed { get; set; }

        [Inject]
        public PurchaseCompletedSignal PurchaseCompleted { get; set; }

        [Inject]
        public PurchaseFailedSignal PurchaseFailed { get; set; }

        [Inject]
        public PurchasesRestoredSignal PurchasesRestored { get; set; }

        public IStoreController StoreController { get; private set; }

        public IExtensionProvider ExtensionProvider { get; private set; }
        #endregion

        #region Data

        /// <summary>
        /// Set only by Deconstruct and never cleared, so a deconstructed instance ignores all later
        /// store callbacks.
        /// </summary>
        private bool _destroyed;

        private IAPStoreListenerView _listener;
        /// <summary>
        /// Stays null until the first AddProduct call creates it with the standard purchasing
        /// module.
        /// </summary>
        private ConfigurationBuilder _builder;

        #endregion

        #region Callbacks

        [PostConstruct]
        public void PostConstruct()
        {
            // Skips setup when a live listener already exists or the service has been
            // deconstructed, so repeated calls create at most one listener.
            if ((_listener != null && _listener.gameObject != null) || _destroyed)
            {
                return;
            }
            
            var go = new GameObject("IAPStoreListenerView");
            go.transform.SetParent(ContextView.transform, false);
            _listener = go.AddComponent<IAPStoreListenerView>();
            _listener.InitializedSignal.AddListener(OnInitialized);
            _listener.InitializeFailedSignal.AddListener(OnInitializeFailed);
            _listener.PurchaseFailedSignal.AddListener(OnPurchaseFailed);
            _listener.ProcessPurchaseSignal.AddListener(OnProcessPurchase);
        }

        private void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            if (_destroyed)
            {
                return;
            }
            StoreController = controller;
            ExtensionProvider = extensions;
            IAPServiceInitialized.Dispatch();
        }

        private void OnInitializeFailed(InitializationFailureReason reason)
        {
            if (_destroyed)
            {
                return;
            }
            
            // Clearing both makes IsInited false, so Buy reports failure and AddProduct and Init
            // are allowed again.
            StoreController = null;
            ExtensionProvider = null;
            IAPServiceInitializeFailed.Dispatch(reason);
        }

        private void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
        {
            if (_destroyed)
            {
                return;
            }
            
            PurchaseFailed.Dispatch(product, reason);
        }

        private void OnProcessPurchase(PurchaseEventArgs e)
        {
            if (_destroyed)
            {
                return;
            }
            
            var valid = true;
            // The validator is built from the generated store key data and the app identifier, and
            // Validate throws when a receipt does not check out.
            var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);
            try
            {
                validator.Validate(e.purchasedProduct.receipt);
            }
            catch (Exception)
            {
                // Any exception from validation, whatever its cause, is reported as an invalid
                // signature below.
                valid = false;
            }
            
            if (valid)
            {
                PurchaseCompleted.Dispatch(e.purchasedProduct);
            }
            else
            {
                PurchaseFailed.Dispatch(e.purchasedProduct, PurchaseFailureReason.SignatureInvalid);
            }
        }

        [Deconstruct]
        public void Deconstruct()
        {
            _destroyed = true;
            _builder = null;

            // Subscriptions are removed before the object is destroyed, so the listener cannot
            // call back into this instance.
            if (_listener != null)
            {
                _listener.InitializedSignal.RemoveListener(OnInitialized);
                _listener.InitializeFailedSignal.RemoveListener(OnInitializeFailed);
                _listener.PurchaseFailedSignal.RemoveListener(OnPurchaseFailed);
                _listener.ProcessPurchaseSignal.RemoveListener(OnProcessPurchase);

                if (_listener.gameObject != null)
                {
                    UnityEngine.Object.Destroy(_listener.gameObject);
                } 
                _listener = null;
            }
        }

        #endregion

        #region Methods

        public bool AddProduct(string id, ProductType type, IDs storeIds = null)
        {
            // Products can be added only before initialization completes. Afterwards the call
            // returns false and changes nothing.
            if (IsInited())
            {
                return false;
            }
            
            if (_builder == null)
            {
                _builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());   
            }
            // A product added without store-specific ids gets an empty IDs set.
            _builder.AddProduct(id, type, storeIds ?? new IDs());
            return true;
        }
            
        public bool IsInited()
        {
            // True only after a successful store initialization on a live, non-deconstructed
            // instance with a listener.
            return _listener != null && !_destroyed && StoreController != null && ExtensionProvider != null;
        }

        public void Init()
        {
            // Until initialization succeeds, every call starts another UnityPurchasing
            // initialization.
            if (IsInited())
            {
                return;
            }
            
            UnityPurchasing.Initialize(_listener, _builder);
        }

        public void Buy(Product product)
        {
            // When the service is not initialized or the product has no id, Buy reports Unknown
            // without contacting the store, passing the product through even when it is null.
            if (!IsInited() || product == null || product.definition == null || string.IsNullOrEmpty(product.definition.id))
            {
                PurchaseFailed.Dispatch(product, PurchaseFailureReason.Unknown);
                return;
            }

            if (!product.availableToPurchase)
            {
                PurchaseFailed.Dispatch(product, PurchaseFailureReason.ProductUnavailable);
                return;
            }
            
            // The outcome arrives later through the listener, as OnProcessPurchase or
            // OnPurchaseFailed.
            StoreController.InitiatePurchase(product);
        }

        public void Restore()
        {
            // Reports a successful restore immediately, without calling the store.
            PurchasesRestored.Dispatch(true);
        }
        #endregion
    }
}
