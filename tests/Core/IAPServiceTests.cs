/*
 * Checks that buying a diamond pack takes the failure path: the failure signal names the product,
 * the completion signal never fires and the diamond balance is unchanged.
 */
using Assets.Core.IAPService;
using Assets.Core.IAPService.Services.Interfaces;
using Assets.Main.Scripts;
using Assets.Main.Scripts.Models.Interfaces;
using UnityEngine.Purchasing;
using Xunit;

namespace Tests.Core
{
    public class IAPServiceTests : ProgramTest
    {
        [Fact]
        public void BuyingADiamondPackEndsUnpaid()
        {
            Boot(1f);
            var iap = Get<IIAPService>();
            // The balance is read before buying so the test can show that the unpaid purchase left
            // it as it was.
            var diamonds = Get<IApplicationModel>().Diamonds;
            string failed = null, completed = null;
            Get<PurchaseFailedSignal>().AddListener((product, reason) => failed = product.definition.id);
            Get<PurchaseCompletedSignal>().AddListener(product => completed = product.definition.id);

            iap.Buy(iap.StoreController.products.WithID(IAPConstants.Diamonds1K));
            Frames(0.5f);

            Assert.Equal(IAPConstants.Diamonds1K, failed);
            Assert.Null(completed);
            Assert.Equal(diamonds, Get<IApplicationModel>().Diamonds);
        }
    }
}
