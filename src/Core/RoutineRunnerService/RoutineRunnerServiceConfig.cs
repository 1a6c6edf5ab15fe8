/*
 * Binds the routine runner interface to Service as a cross-context singleton; the class also
 * carries an Implements attribute naming the same interface and scope.
 */
using Assets.Core.RoutineRunnerService.Interfaces;

namespace Assets.Core.RoutineRunnerService
{
    internal class RoutineRunnerServiceConfig
    {
        public static void Bind(SignalContext context)
        {
            context
                .injectionBinder.Bind<IRoutineRunnerService>().To<Service>()
                .ToSingleton().CrossContext();
        }

        public static void Unbind(SignalContext context)
        {
            context.injectionBinder.Unbind<IRoutineRunnerService>();
        }
    }
}
