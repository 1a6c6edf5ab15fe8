/*
 * Checks that loading geo-IP info settles its promise with the lookup, keeps the same object as
 * the service's Info and stores it as JSON in PlayerPrefs; here the lookup answers with the
 * loopback address and an empty country code.
 */
using Assets.Core.GeoIpService.Services.Interfaces;
using Assets.Core.GeoIPService.Services.VOs;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

namespace Tests.Core
{
    public class GeoIpServiceTests : ProgramTest
    {
        [Fact]
        public void LoadSettlesWithTheLookupAndSavesItUnderGeoIp()
        {
            Boot(0.1f);
            GeoIpVO answer = null;

            Get<IGeoIpService>().Load().Then(vo => answer = vo);
            Frames(0.1f);

            Assert.Equal("127.0.0.1", answer.Ip);
            Assert.Equal("", answer.CountryCode);
            Assert.Equal("127.0.0.1", JsonConvert.DeserializeObject<GeoIpVO>(PlayerPrefs.GetString("_GeoIp")).Ip);
            Assert.Same(answer, Get<IGeoIpService>().Info);
        }
    }
}
