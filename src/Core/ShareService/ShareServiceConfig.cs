/*
 * Binds the share service interface to the NativeShare-based implementation as a cross-context
 * singleton, and Unbind removes that binding.
 */
using Assets.Core.ShareService.Services.Interfaces;
using Assets.Core.ShareService.Services;

namespace Assets.Core.ShareService
{
    internal class ShareServiceConfig
    {
        public static void Bind(SignalContext context)
        {
            context
                .injectionBinder.Bind<IShareService>().To<NativeShareService>()
                .ToSingleton().CrossContext();
        }

        public static void Unbind(SignalContext context)
        {
            context.injectionBinder.Unbind<IShareService>();
        }
    }
}
