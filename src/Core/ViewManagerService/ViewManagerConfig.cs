/*
 * Binds the view manager, the breadcrumbs service and their update signal on a context, and Unbind
 * removes them again. CrossContext shares the one singleton of each with other contexts.
 */
using Assets.Core.ViewManagerService.Services.Interfaces;
using Assets.Core.ViewManagerService.Signals;

namespace Assets.Core.ViewManagerService
{
    /// <summary>
    /// One view manager and one breadcrumb stack shared across contexts.
    /// </summary>
    internal class ViewManagerConfig
    {
        public static void Bind(SignalContext context)
        {
            // The signal is cross-context, so the instance that BreadcrumbsService dispatches is
            // the same one that listeners in other contexts receive.
            context.injectionBinder.Bind<BreadcrumbsUpdatedSignal>().ToSingleton().CrossContext();

            context.injectionBinder.Bind<IViewManagerService>().To<Services.ViewManagerService>()
                .ToSingleton().CrossContext();

            context.injectionBinder.Bind<IBreadcrumbsService>().To<Services.BreadcrumbsService>()
                .ToSingleton().CrossContext();
        }

        public static void Unbind(SignalContext context)
        {
            // Unbinds in the reverse order of Bind, removing the breadcrumbs service before the
            // signal it injects.
            context.injectionBinder.Unbind<IBreadcrumbsService>();
            context.injectionBinder.Unbind<IViewManagerService>();
            context.injectionBinder.Unbind<BreadcrumbsUpdatedSignal>();
        }
    }
}
