/*
 * Checks the PlayerPrefs-backed persistence service. Saved values come back through a second,
 * freshly bound instance after a loop reset. They are stored under an underscore-prefixed key.
 * Missing or deleted keys read as defaults.
 */
using Assets.Core;
using Assets.Core.PersistenceService;
using Assets.Core.PersistenceService.Services;
using Assets.Core.PersistenceService.Services.Interfaces;
using Assets.StrangeIoC.scripts.strange.extensions.context.impl;
using UnityEngine;
using Xunit;

namespace Tests.Core
{
    public class PlayerPrefsServiceTests : ProgramTest
    {
        /// <summary>
        /// Builds a new context and service on each call; the reload test calls it twice so that it
        /// reads back through a second instance.
        /// </summary>
        private static IPersistenceService BoundService()
        {
            var context = new SignalContext(new GameObject("Bootstrap").AddComponent<ContextView>());
            PersistenceServiceConfig.Bind<PlayerPrefsService>(context);
            return context.injectionBinder.GetInstance<IPersistenceService>();
        }

        [Fact]
        public void SavedValuesComeBackAfterAReloadUnderTheirPrefix()
        {
            var service = BoundService();
            service.SetString("name", "Ada");
            service.SetInt("level", 12);
            service.SetFloat("volume", 0.5f);
            service.SetBool("noAds", true);
            service.Save();

            PlayerLoop.Reset();
            service = BoundService();

            Assert.Equal("Ada", service.GetString("name"));
            Assert.Equal(12, service.GetInt("level"));
            Assert.Equal(0.5f, service.GetFloat("volume"));
            Assert.True(service.GetBool("noAds"));
            // The raw PlayerPrefs key is "_name", not "name", so the service stores this key with
            // a leading underscore.
            Assert.Equal("Ada", PlayerPrefs.GetString("_name"));
            Assert.False(PlayerPrefs.HasKey("name"));
        }

        [Fact]
        public void MissingKeysReadAsTheDefaults()
        {
            var service = BoundService();
            service.SetInt("flag", 2);

            Assert.Equal("", service.GetString("missing"));
            Assert.Equal(0, service.GetInt("missing"));
            Assert.False(service.GetBool("missing"));
            // A default passed by the caller is returned for a missing key in place of 0.
            Assert.Equal(7, service.GetInt("missing", 7));
            // An int of 2 stored under the key reads as false, so GetBool does not treat every
            // nonzero int as true.
            Assert.False(service.GetBool("flag"));

            service.DeleteKey("flag");
            Assert.False(service.HasKey("flag"));
        }
    }
}
