/*
 * Registers IActionQueueService as a cross-context binding to ActionQueueService and removes it
 * again. Unlike the ad bindings, this binding has no ToSingleton call.
 */
using Assets.Core.ActionQueueService.Services;
using Assets.Core.ActionQueueService.Services.Interfaces;

namespace Assets.Core.ActionQueueService
{
    internal class ActionQueueConfig
    {
        public static void Bind(SignalContext context)
        {
            context.injectionBinder.Bind<IActionQueueService>().To<ActionQueueService.Services.ActionQueueService>().CrossContext();
        }

        public static void Unbind(SignalContext context)
        {
            context.injectionBinder.Unbind<IActionQueueService>();
        }
    }
}
