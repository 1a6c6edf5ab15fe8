using Assets.Core.IAPService.Services.Interfaces;
using Assets.StrangeIoC.scripts.strange.extensions.command.impl;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using UnityEngine.Purchasing;

namespace Assets.Main.Scripts.Commands
{
    /// <summary>
    /// Adds the store's products and starts the store. It does not wait for the store: the shops
    /// wait for IAPServiceInitializedSignal themselves.
    /// </summary>
    internal class InitIAPCommand : Command
    {
        [Inject] public IIAPService IAPService { get; set; }

        public override void Execute()
        {
            IAPService.AddProduct(IAPConstants.Diamonds1K, ProductType.Consumable);
            IAPService.AddProduct(IAPConstants.Diamonds8K, ProductType.Consumable);
            IAPService.AddProduct(IAPConstants.Diamonds35K, ProductType.Consumable);
            IAPService.AddProduct(IAPConstants.Diamonds10M, ProductType.Consumable);
            // Owned once: the shop hides its button when it has a receipt.
            IAPService.AddProduct(IAPConstants.NoAds, ProductType.NonConsumable);
            // The infinite packs stay on sale (no receipt check) and add a stock that is used up.
            IAPService.AddProduct(IAPConstants.Trashes100, ProductType.Consumable);
            IAPService.AddProduct(IAPConstants.TrashesInfinite, ProductType.Consumable);
            IAPService.AddProduct(IAPConstants.Moves100, ProductType.Consumable);
            IAPService.AddProduct(IAPConstants.MovesInfinite, ProductType.Consumable);

            IAPService.Init();
        }
    }
}
