// Stand-in for the geo-IP service freegeoip.net (FreeGeoIpNetService's URL): answers /json/ with a flat JSON of
// strings. The asking device is located in this machine's region (RegionInfo.CurrentRegion, which follows the locale:
// LANG=de_DE.UTF-8 gives DE, Germany), its country only; with no region set (the invariant one) the location is
// unknown (empty fields, coordinates "0").
using System.Globalization;

namespace Stubs
{
    internal static class GeoIpServer
    {
        internal static WebServers.Response Answer(string path)
        {
            if (!path.StartsWith("/json/"))
            {
                return WebServers.Json(404, new { error = "not found" });
            }

            RegionInfo region = CultureInfo.CurrentCulture.Name == "" ? null : RegionInfo.CurrentRegion;
            return WebServers.Json(200, new
            {
                ip = "127.0.0.1",
                country_code = region != null ? region.TwoLetterISORegionName : "",
                country_name = region != null ? region.EnglishName : "",
                region_code = "",
                region_name = "",
                city = "",
                time_zone = "",
                latitude = "0",
                longitude = "0"
            });
        }
    }
}
