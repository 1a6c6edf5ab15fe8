/*
 * Registers the internet-status-changed signal and binds IInternetStatusService to the Service
 * class, both as cross-context singletons so other contexts share one instance. Unbind removes
 * both bindings.
 */
using Assets.Core.InternetStatusService.Services;
using Assets.Core.InternetStatusService.Services.Interfaces;
using Assets.Core.InternetStatusService.Signals;

namespace Assets.Core.InternetStatusService
{
    internal class InternetStatusConfig
    {
        public static void Bind(SignalContext context)
        {
            context.injectionBinder.Bind<InternetStatusChangedSignal>()
                .ToSingleton()
                .CrossContext();
            
            // Singleton scope means every injection point receives the same Service instance.
            context.injectionBinder.Bind<IInternetStatusService>()
                .To<Service>()
                .ToSingleton()
                .CrossContext();
        }

        public static void Unbind(SignalContext context)
        {
            context.injectionBinder.Unbind<InternetStatusChangedSignal>();
            context.injectionBinder.Unbind<IInternetStatusService>();
        }
    }
}
