/*
 * Wraps Unity IAP's store controller and extension provider. Products are added by id, type and
 * optional per-store ids, then bought or restored.
 */
using UnityEngine.Purchasing;

namespace Assets.Core.IAPService.Services.Interfaces
{
    public interface IIAPService
    {
        IStoreController StoreController { get; }
        IExtensionProvider ExtensionProvider { get; }
        bool AddProduct(string id, ProductType type, IDs storeIds = null);
        bool IsInited();
        void Init();
        void Buy(Product product);
        void Restore();
    }
}
