// Stand-in for the geo-IP service freegeoip.net (FreeGeoIpNetService's URL): answers /json/ with a flat JSON of
// strings; the asking address is the loopback one, whose location is unknown (empty fields, coordinates "0").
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

            return WebServers.Json(200, new
            {
                ip = "127.0.0.1",
                country_code = "",
                country_name = "",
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
