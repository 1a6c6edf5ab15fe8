using Assets.Core.AdService;
using Assets.Core.AdService.Enums;
using Assets.Core.AdService.Interfaces;
using Assets.Main.Scripts.Services.Interfaces;
using Assets.Main.Scripts.Views;
using UnityEngine;
using Xunit;

namespace Tests.Main
{
    public class AdTimerTests : IngameTest
    {
        [Fact]
        public void FromLevelTwentyTheTimerCountsDownAndItsInterstitialWaitsForTheDragToEnd()
        {
            // The returning player's timer kept 30 seconds from the last session.
            var ingame = Play(prefs => prefs.SetInt("AdTimer", 30));
            GiftLevel(20);
            Frames(1f);
            Assert.True(ingame.AdTimerText.gameObject.activeSelf);
            Assert.Equal("Ad 00:29", ingame.AdTimerText.text);
            var firebase = Get<IFirebaseService>();

            Wait(30f);
            Assert.Equal(0, firebase.ShownInterstitialCount);
            // The time ran out before any drag: the interstitial waits while a drag goes on and shows when it ends.
            var finger = Hold();
            Frames(0.5f);
            Assert.Equal(0, firebase.ShownInterstitialCount);

            LetGo(finger);
            Assert.Equal(1, firebase.ShownInterstitialCount);
            Frames(1f);
            Assert.StartsWith("Ad 09:5", ingame.AdTimerText.text);

            // The next round shows one again, loaded anew after the first was used.
            Wait(600f);
            Press();
            Assert.Equal(2, firebase.ShownInterstitialCount);
            Assert.Empty(PlayerLoop.Errors);
        }

        [Fact]
        public void ABannerHiddenWhileItLoadsStaysHidden()
        {
            var ingame = Play();
            var ads = Get<IAdService>();
            Assert.True(ads.IsShowing(AdType.Banner));

            // Closing the shop reloads the banner to show when ready; the shop opened again at once hides it.
            ingame.InAppPurchaseButton.onClick.Invoke();
            Frames(0.5f);
            View<IAPView>().CloseButton.onClick.Invoke();
            Frames(1 / 60f);
            ingame.InAppPurchaseButton.onClick.Invoke();
            Frames(1f);

            Assert.NotNull(View<IAPView>());
            Assert.False(ads.IsShowing(AdType.Banner));
            Assert.True(ingame.LogoContainer.gameObject.activeSelf);
        }

        [Fact]
        public void AFailedAdLoadIsRetriedAfterAMinute()
        {
            // The banner that the menu closed at the start is reloaded after a minute.
            Boot();
            Wait(61f);
            // Then the ad network reports an interstitial that failed to load.
            Get<AdReadySignal>().Dispatch(AdType.Interstitial, false);
            Wait(61f);

            Assert.True(Get<IAdService>().IsReady(AdType.Interstitial));
        }
    }
}
