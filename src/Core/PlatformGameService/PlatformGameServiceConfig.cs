/*
 * Binds the platform game service interface to the Play Games implementation as a cross-context
 * singleton; the Editor and Game Center implementations aren't selected here.
 */
using Assets.Core.PlatformGameService.Interfaces;
using Assets.Core.PlatformGameService.Services;

namespace Assets.Core.PlatformGameService
{
    internal class PlatformGameServiceConfig
    {
        public static void Bind(SignalContext context)
        {
            context
                .injectionBinder.Bind<IPlatformGameService>().To<PlayGameService>()
                .ToSingleton().CrossContext();
        }

        public static void Unbind(SignalContext context)
        {
            context.injectionBinder.Unbind<IPlatformGameService>();
        }
    }
}
