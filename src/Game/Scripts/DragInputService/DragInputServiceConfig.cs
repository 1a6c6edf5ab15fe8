using Assets.Core;
using Assets.Game.Scripts.DragInputService.Services.Interfaces;
using Assets.Game.Scripts.DragInputService.Views;

namespace Assets.Game.Scripts.DragInputService
{
    internal class DragInputServiceConfig
    {
        /// <summary>
        /// The service is not a singleton: each injection gets its own instance, so the game view's
        /// tile, booster and tutorial drags keep separate registrations and active flags.
        /// </summary>
        public static void Bind(SignalContext context)
        {
            context.injectionBinder.Bind<IDragInputService>().To<Services.DragInputService>();
            context.mediationBinder.Bind<DragInputServiceView>().To<DragInputServiceViewMediator>();
        }

        public static void Unbind(SignalContext context)
        {
            context.injectionBinder.Unbind<IDragInputService>();
            context.mediationBinder.Unbind<DragInputServiceView>();
        }
    }
}
