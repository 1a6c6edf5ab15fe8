/*
 * Binds the four notification signals and the notification service as cross-context singletons, so
 * one instance of each is shared across contexts. Unbind removes the same five bindings.
 */
using Assets.Core.OneSignalService.Services.Interfaces;
using Assets.Core.OneSignalService.Services;

namespace Assets.Core.OneSignalService
{
    internal class OneSignalServiceConfig
    {
        public static void Bind(SignalContext context)
        {
            context
                .injectionBinder.Bind<OneSignalIdsAvailableSignal>().ToSingleton().CrossContext();

            context
                .injectionBinder.Bind<OneSignalNotificationSignal>().ToSingleton().CrossContext();

            context
                .injectionBinder.Bind<OneSignalNotificationReceivedSignal>().ToSingleton().CrossContext();

            context
                .injectionBinder.Bind<OneSignalNotificationOpenedSignal>().ToSingleton().CrossContext();

            // The class name is qualified because inside this namespace the bare name
            // OneSignalService resolves to the namespace Assets.Core.OneSignalService, not to the
            // service class.
            context
                .injectionBinder.Bind<IOneSignalService>().To<OneSignalService.Services.OneSignalService>()
                .ToSingleton().CrossContext();
        }

        public static void Unbind(SignalContext context)
        {
            context
                .injectionBinder.Unbind<OneSignalIdsAvailableSignal>();

            context
                .injectionBinder.Unbind<OneSignalNotificationSignal>();

            context
                .injectionBinder.Unbind<OneSignalNotificationReceivedSignal>();

            context
                .injectionBinder.Unbind<OneSignalNotificationOpenedSignal>();

            context.injectionBinder.Unbind<IOneSignalService>();
        }
    }
}
