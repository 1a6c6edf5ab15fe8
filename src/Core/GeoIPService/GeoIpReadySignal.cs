/*
 * Carries the geo-IP info every time the lookup service stores a value.
 */
using Assets.Core.GeoIPService.Services.VOs;
using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;

namespace Assets.Core.GeoIpService
{
    public class GeoIpReadySignal : Signal<GeoIpVO> { }
}
