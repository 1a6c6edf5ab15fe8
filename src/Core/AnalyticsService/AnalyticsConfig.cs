/*
 * Registers the analytics service with a StrangeIoC context as a cross-context singleton,
 * optionally attaches adapters to that single instance, and can remove the registration again.
 */
using Facebook.Unity;
using UnityEngine;

namespace Assets.Core.AnalyticsService
{
    class AnalyticsConfig
    {
        public AnalyticsConfig()
        {
            
        }

        public static void Bind(SignalContext context)
        {
            context.injectionBinder.Bind<Services.Interfaces.IAnalyticsService>().To<Services.AnalyticsService>().ToSingleton().CrossContext();
        }

        public static void Bind(SignalContext context, params Services.Interfaces.IAnalyticsAdapter[] adapters)
        {
            Bind(context);

            // Adapters are added to the bound singleton. A second adapter of an already added type
            // is refused by AddAdapter, and the refusal is not reported.
            if(adapters != null && adapters.Length > 0)
            {
                Services.Interfaces.IAnalyticsService analyticsService = context.injectionBinder.GetInstance<Services.Interfaces.IAnalyticsService>();

                for(int i = 0; i < adapters.Length; i++)
                    analyticsService.AddAdapter(adapters[i]);
            }
        }

        public static void Unbind(SignalContext context)
        {
            context.injectionBinder.Unbind<Services.Interfaces.IAnalyticsService>();
        }
    }
}
