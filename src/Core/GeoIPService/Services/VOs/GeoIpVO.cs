/*
 * Holds one geo-IP lookup result, with every value kept as a string, coordinates included. Its
 * public fields are what Json.NET writes into and reads from the persisted cache.
 */
using System.Collections.Generic;

namespace Assets.Core.GeoIPService.Services.VOs
{
    public class GeoIpVO
    {
        #region Properties

        public string Ip;
        public string CountryCode;
        public string Country;
        public string RegionCode;
        public string Region;
        public string City;
        public string TimeZone;
        public string Latitude;
        public string Longitude;

        #endregion

        #region Methods

        /// <summary>
        /// Exposes the same nine values under lower-case keys without underscores, which differ
        /// from the response keys such as country_code.
        /// </summary>
        public Dictionary<string, object> ToDictionary()
        {
            return new Dictionary<string, object>
            {
                {"ip", Ip},
                {"countrycode", CountryCode},
                {"country", Country},
                {"regioncode", RegionCode},
                {"region", Region},
                {"city", City},
                {"timezone", TimeZone},
                {"latitude", Latitude},
                {"longitude", Longitude}
            };
        }

        #endregion
    }
}
