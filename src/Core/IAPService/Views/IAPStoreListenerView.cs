/*
 * Implements Unity IAP's store listener as a component and turns each store callback into a
 * StrangeIoC signal. IAPService can then subscribe and unsubscribe, and it controls the listener's
 * lifetime through its GameObject.
 */
using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;

using UnityEngine;
using UnityEngine.Purchasing;

namespace Assets.Core.IAPService.Views
{
    public class IAPStoreListenerView : MonoBehaviour, IStoreListener
    {
        public Signal<IStoreController, IExtensionProvider> InitializedSignal = new Signal<IStoreController, IExtensionProvider>();
        public Signal<InitializationFailureReason> InitializeFailedSignal = new Signal<InitializationFailureReason>();
        public Signal<Product, PurchaseFailureReason> PurchaseFailedSignal = new Signal<Product, PurchaseFailureReason>();
        public Signal<PurchaseEventArgs> ProcessPurchaseSignal = new Signal<PurchaseEventArgs>();

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            InitializedSignal.Dispatch(controller, extensions);
        }

        public void OnInitializeFailed(InitializationFailureReason reason)
        {
            InitializeFailedSignal.Dispatch(reason);
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
        {
            PurchaseFailedSignal.Dispatch(product, reason);
        }

        /// <summary>
        /// Returns Complete right after dispatching, so the store marks every purchase as finished,
        /// whatever subscribers do with the event.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            ProcessPurchaseSignal.Dispatch(e);
            return PurchaseProcessingResult.Complete;
        }
    }
}
