/*
 * Registers the five purchase signals and binds IIAPService to the IAPService class as
 * cross-context singletons, so any context can inject them. Unbind removes the service binding
 * first and then the five signals.
 */
using Assets.Core.IAPService.Services;
using Assets.Core.IAPService.Services.Interfaces;
using UnityEngine.Purchasing;

namespace Assets.Core.IAPService
{
    internal class IAPServiceConfig
    {
        #region Methods

        public static void Bind(SignalContext context)
        {
            context.injectionBinder.Bind<IAPServiceInitializedSignal>()
                .ToSingleton()
                .CrossContext();

            context.injectionBinder.Bind<IAPServiceInitializeFailedSignal>()
                .ToSingleton()
                .CrossContext();

            context.injectionBinder.Bind<PurchaseCompletedSignal>()
                .ToSingleton()
                .CrossContext();

            context.injectionBinder.Bind<PurchaseFailedSignal>()
                .ToSingleton()
                .CrossContext();

            context.injectionBinder.Bind<PurchasesRestoredSignal>()
                .ToSingleton()
                .CrossContext();

            // The type is qualified because the bare name IAPService would also match the
            // namespace segment of the same name.
            context.injectionBinder.Bind<IIAPService>()
                .To<IAPService.Services.IAPService>()
                .ToSingleton()
                .CrossContext();
        }

        public static void Unbind(SignalContext context)
        {
            context.injectionBinder.Unbind<IIAPService>();
            context.injectionBinder.Unbind<IAPServiceInitializedSignal>();
            context.injectionBinder.Unbind<IAPServiceInitializeFailedSignal>();
            context.injectionBinder.Unbind<PurchaseCompletedSignal>();
            context.injectionBinder.Unbind<PurchaseFailedSignal>();
            context.injectionBinder.Unbind<PurchasesRestoredSignal>();
        }
        #endregion
    }
}
