/*
 * Covers the diamond shop from three entries. From the menu button, a purchase that isn't paid
 * ends in a failure alert, and restoring purchases ends in a confirmation. Purchases reported
 * through the completed signal grant their goods. In game, a booster that lacks diamonds leads
 * through a prompt to the shop and back to play.
 */
using Assets.Core.IAPService;
using Assets.Core.IAPService.Services.Interfaces;
using Assets.Main.Scripts;
using Assets.Main.Scripts.Models.Interfaces;
using Assets.Main.Scripts.Views;
using Assets.Game.Scripts.SuperRummyService.Enums;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Main
{
    public class DiamondShopTests : IngameTest
    {
        [Fact]
        public void TheMenuShopOffersThePacksAnUnpaidPurchaseEndsInTheFailureAlertAndRestoreIsConfirmed()
        {
            Boot(3f);
            View<MainView>().InAppPurchaseButton.onClick.Invoke();
            Frames(0.5f);
            var shop = View<IAPView>();
            Assert.Equal("0.99 USD", shop.PriceText1K.text);
            Assert.True(shop.BuyButton1K.interactable);
            Assert.Null(View<LoadingView>());

            shop.BuyButton1K.onClick.Invoke();
            Frames(0.5f);
            Assert.StartsWith("Failed to buy ", View<AlertView>().ContentText.text);
            Assert.Null(View<LoadingView>());
            // The failed purchase leaves the starting total of 200 untouched and leaves no loading
            // view open.
            Assert.Equal(200, Get<IApplicationModel>().Diamonds);

            View<AlertView>().CloseButton.onClick.Invoke();
            Frames(0.5f);
            Assert.Null(View<AlertView>());
            shop.RestorePurchasesButton.onClick.Invoke();
            Frames(0.2f);
            Assert.Equal("Purchases restored!", View<AlertView>().ContentText.text);
            Assert.Empty(PlayerLoop.Errors);
        }

        [Fact]
        public void ACompletedPurchaseGrantsItsDiamondsNoAdsMovesOrTrashes()
        {
            Boot(3f);
            var app = Get<IApplicationModel>();
            var products = Get<IIAPService>().StoreController.products;
            var completed = Get<PurchaseCompletedSignal>();
            // Four products are reported at once: no ads, moves and trashes apply right away,
            // while the diamonds only arrive later.
            completed.Dispatch(products.WithID(IAPConstants.Diamonds8K));
            completed.Dispatch(products.WithID(IAPConstants.NoAds));
            completed.Dispatch(products.WithID(IAPConstants.Moves100));
            completed.Dispatch(products.WithID(IAPConstants.TrashesInfinite));
            Assert.True(app.NoAds);
            // 100 moves on a stock of 5 give 105, and the infinite trashes add 9999999 to the 5
            // held.
            Assert.Equal(105, app.Moves);
            Assert.Equal(5 + 9999999, app.Trashes);
            Assert.Equal(200, app.Diamonds);

            Frames(2f);
            // After two seconds the 8000 diamonds of the pack have landed, making 8200.
            Assert.Equal(8200, app.Diamonds);
            Assert.Empty(PlayerLoop.Errors);
        }

        [Fact]
        public void ABoosterShortOfDiamondsOffersMoreDiamondsAndTheGameGoesOnWhenTheShopCloses()
        {
            Play();
            Booster(BoosterType.Tnt).GetComponent<Button>().onClick.Invoke();
            Frames(0.2f);
            var prompt = View<GoShopView>();
            Assert.Equal("Need More Diamonds", prompt.DescriptionText.text);
            // While the prompt is open, a press on the board doesn't register.
            Assert.False(Press());

            prompt.MoreDiamondsButton.onClick.Invoke();
            Frames(0.5f);
            Assert.Null(View<GoShopView>());
            View<IAPView>().CloseButton.onClick.Invoke();
            Frames(0.2f);
            Assert.Null(View<IAPView>());
            Assert.True(Press());
            Assert.Empty(PlayerLoop.Errors);
        }
    }
}
