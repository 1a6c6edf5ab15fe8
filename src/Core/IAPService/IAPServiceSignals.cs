/*
 * Signals that IAPService dispatches to report store initialization, an initialization failure
 * with its reason, a validated purchase, a failed purchase with its reason, and the result of a
 * restore.
 */
using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;
using UnityEngine.Purchasing;

namespace Assets.Core.IAPService
{
    public class IAPServiceInitializedSignal : Signal 
    {}

    public class IAPServiceInitializeFailedSignal : Signal<InitializationFailureReason> 
    {}

    public class PurchaseCompletedSignal : Signal<Product> 
    {}

    public class PurchaseFailedSignal : Signal<Product, PurchaseFailureReason> 
    {}

    public class PurchasesRestoredSignal : Signal<bool> 
    {}
}
