/*
 * Holds the last geo-IP info in Info and loads new info through a promise.
 */
using Assets.Core.GeoIPService.Services.VOs;
using Assets.StrangeIoC.scripts.strange.extensions.promise.api;

namespace Assets.Core.GeoIpService.Services.Interfaces
{
    public interface IGeoIpService
    {
        GeoIpVO Info { get; }
        IPromise<GeoIpVO> Load();
    }
}
