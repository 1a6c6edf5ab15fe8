/*
 * Registers the geo-IP ready signal and a caller-chosen IGeoIpService implementation as
 * cross-context singletons. Unbind removes both.
 */
using Assets.Core.GeoIpService.Services.Interfaces;

namespace Assets.Core.GeoIpService
{
    internal class GeoIpConfig
    {
        #region Methods

        /// <summary>
        /// The type argument T selects the concrete lookup service at bind time, and any
        /// IGeoIpService implementation qualifies.
        /// </summary>
        public static void Bind<T>(SignalContext context) where T : IGeoIpService
        {
            context.injectionBinder.Bind<GeoIpReadySignal>()
                .ToSingleton()
                .CrossContext();

            context.injectionBinder.Bind<IGeoIpService>()
                .To<T>()
                .ToSingleton()
                .CrossContext();
        }

        public static void Unbind(SignalContext context)
        {
            context.injectionBinder.Unbind<GeoIpReadySignal>();
            context.injectionBinder.Unbind<IGeoIpService>();
        }

        #endregion
    }
}
