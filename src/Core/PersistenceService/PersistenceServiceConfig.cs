/*
 * Binds the persistence interface to whichever implementation the caller names, e.g.
 * Bind<SafePlayerPrefsService>(context), as a cross-context singleton.
 */
using Assets.Core.PersistenceService.Services.Interfaces;

namespace Assets.Core.PersistenceService
{
    internal class PersistenceServiceConfig
    {
        public static void Bind<T>(SignalContext context) where T : IPersistenceService
        {
            context
                .injectionBinder.Bind<IPersistenceService>().To<T>()
                .ToSingleton().CrossContext();
        }

        public static void Unbind(SignalContext context)
        {
            context.injectionBinder.Unbind<IPersistenceService>();
        }
    }
}
