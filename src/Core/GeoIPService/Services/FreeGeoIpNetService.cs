/*
 * Looks up the device's location from a web JSON endpoint and caches the result through the
 * persistence service under the key "GeoIp". On construction it restores a cached result that has
 * an IP, announcing it through Info, and then always starts a new lookup. Load runs a coroutine on
 * the routine runner, maps the known response keys into a GeoIpVO and resolves the returned
 * promise with it. Only a result with a country code replaces Info. Any assignment to Info
 * re-saves the cache and dispatches GeoIpReady, so listeners can hear twice during startup: once
 * for the cached value and once for the fresh one.
 */
using System;
using System.Collections.Generic;
using Assets.Core.GeoIpService.Services.Interfaces;
using Assets.Core.GeoIPService.Services.VOs;
using Assets.Core.PersistenceService.Services.Interfaces;
using Assets.Core.RoutineRunnerService.Interfaces;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using Assets.StrangeIoC.scripts.strange.extensions.promise.api;
using Assets.StrangeIoC.scripts.strange.extensions.promise.impl;
using Newtonsoft.Json;
using UnityEngine;
using IPromise = Assets.StrangeIoC.scripts.strange.extensions.promise.api.IPromise;

namespace Assets.Core.GeoIpService.Services
{
    internal class FreeGeoIpNetService : IGeoIpService
    {
        #region Properties

        [Inject]
        public IPersistenceService PersistenceService { get; set; }

        [Inject]
        public IRoutineRunnerService RoutineRunnerService { get; set; }

        [Inject]
        public GeoIpReadySignal GeoIpReady { get; set; }

        /// <summary>
        /// Serves the in-memory copy when present and otherwise parses the persisted JSON.
        /// Unreadable JSON yields null, and parsing is retried on the next read.
        /// </summary>
        public GeoIpVO Info
        {
            get
            {
                if (_info != null)
                {
                    return _info;
                }

                var serialized = PersistenceService.GetString("GeoIp", null);
                if (string.IsNullOrEmpty(serialized))
                {
                    return _info;
                }

                try
                {
                    _info = JsonConvert.DeserializeObject<GeoIpVO>(serialized);
                }
                catch (Exception)
                {
                    _info = null;
                }

                return _info;
            }
            // Each assignment persists the value and notifies listeners, even when the new value
            // equals the old one.
            private set
            {
                _info = value;
                PersistenceService.SetString("GeoIp", JsonConvert.SerializeObject(_info));
                GeoIpReady.Dispatch(_info);
            }
        }

        #endregion

        #region Constants
        
        private const string Url = "http://freegeoip.net/json/";

        /// <summary>
        /// JSON response keys that Load copies into the matching GeoIpVO fields.
        /// </summary>
        private const string ParameterIp = "ip";
        private const string ParameterCountryCode = "country_code";
        private const string ParameterCountry = "country_name";
        private const string ParameterRegionCode = "region_code";
        private const string ParameterRegion = "region_name";
        private const string ParameterCity = "city";
        private const string ParameterTimeZone = "time_zone";
        private const string ParameterLatitude = "latitude";
        private const string ParameterLongitude = "longitude";

        #endregion

        #region Data

        private GeoIpVO _info;

        #endregion

        #region Methods

        /// <summary>
        /// Returns a pending promise immediately; the coroutine settles it later. Each call starts
        /// a separate request.
        /// </summary>
        public Assets.StrangeIoC.scripts.strange.extensions.promise.api.IPromise<GeoIpVO> Load()
        {
            var promise = new Promise<GeoIpVO>();
            RoutineRunnerService.StartCoroutine(Load(promise));
            return promise;
        }

        private System.Collections.IEnumerator Load(Promise<GeoIpVO> promise)
        {
            var www = new WWW(Url);
            yield return www;

            // An empty body, such as after a network error, fails the promise and leaves Info
            // unchanged.
            if (string.IsNullOrEmpty(www.text))
            {
                www.Dispose();
                promise.ReportFail(new Exception("Url fetch error."));
                yield break;
            }

            // The response is read as a flat map of strings. A parse failure leaves dict null, and
            // an all-null VO is still dispatched.
            Dictionary<string, string> dict = null;
            try
            {
                dict = JsonConvert.DeserializeObject<Dictionary<string, string>>(www.text);
            }
            catch (Exception)
            {
                dict = null;
            }
            www.Dispose();

            var vo = new GeoIpVO();
            if (dict != null)
            {
                // A key missing from the response leaves the corresponding field null.
                vo.Ip = dict.ContainsKey(ParameterIp) ? dict[ParameterIp] : null;
                vo.CountryCode = dict.ContainsKey(ParameterCountryCode) ? dict[ParameterCountryCode] : null;
                vo.Country = dict.ContainsKey(ParameterCountry) ? dict[ParameterCountry] : null;
                vo.RegionCode = dict.ContainsKey(ParameterRegionCode) ? dict[ParameterRegionCode] : null;
                vo.Region = dict.ContainsKey(ParameterRegion) ? dict[ParameterRegion] : null;
                vo.City = dict.ContainsKey(ParameterCity) ? dict[ParameterCity] : null;
                vo.TimeZone = dict.ContainsKey(ParameterTimeZone) ? dict[ParameterTimeZone] : null;
                vo.Latitude = dict.ContainsKey(ParameterLatitude) ? dict[ParameterLatitude] : null;
                vo.Longitude = dict.ContainsKey(ParameterLongitude) ? dict[ParameterLongitude] : null;
            }

            // A lookup without a country code is not cached or announced, but callers of Load
            // still receive it below.
            if (vo.CountryCode != null)
            {
                Info = vo;    
            }
            
            promise.Dispatch(vo);
        }

        #endregion

        #region Callbacks

        [PostConstruct]
        public void PostConstruct()
        {
            // Restores the cache directly rather than through Info, because the getter would keep
            // an entry that has no IP.
            var serialized = PersistenceService.GetString("GeoIp", null);
            if (!string.IsNullOrEmpty(serialized))
            {
                GeoIpVO infoTmp = null;
                try
                {
                    infoTmp = JsonConvert.DeserializeObject<GeoIpVO>(serialized);
                }
                catch (Exception)
                {
                    infoTmp = null;
                }

                // A cached entry counts only if it has a non-empty Ip. Assigning it through Info
                // re-saves it and dispatches GeoIpReady before the fresh lookup begins.
                if (infoTmp != null && !string.IsNullOrEmpty(infoTmp.Ip))
                {
                    Info = infoTmp;
                }
            }
            Load();
        }

        #endregion
    }
}
