/*
 * Buys the no-ads product before the first game starts, by dispatching the purchase signal. It
 * then checks that the banner stays hidden and the ad timer never appears, even from level 20,
 * where interstitials otherwise load, and after ten more seconds of play.
 */
using Assets.Core.AdService.Enums;
using Assets.Core.AdService.Interfaces;
using Assets.Core.IAPService;
using Assets.Core.IAPService.Services.Interfaces;
using Assets.Main.Scripts;
using UnityEngine;
using Xunit;

namespace Tests.Main
{
    public class NoAdsTests : IngameTest
    {
        [Fact]
        public void AfterNoAdsTheGameShowsNoBannerAndNoAdTimer()
        {
            var ingame = Play(prefs => Get<PurchaseCompletedSignal>().Dispatch(Get<IIAPService>().StoreController.products.WithID(IAPConstants.NoAds)));
            var ads = Get<IAdService>();
            Assert.False(ads.IsShowing(AdType.Banner));
            Assert.True(ingame.LogoContainer.gameObject.activeSelf);

            GiftLevel(20);
            Frames(2f);
            Assert.False(ingame.AdTimerText.gameObject.activeSelf);

            Wait(10f);
            Assert.False(ingame.AdTimerText.gameObject.activeSelf);
            Assert.False(ads.IsShowing(AdType.Banner));
            Assert.Empty(PlayerLoop.Errors);
        }
    }
}
