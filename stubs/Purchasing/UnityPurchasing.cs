// Stand-in for UnityEngine.Purchasing (Unity IAP, absent here): a store that initializes on the next frame with the
// products the app added, each listed at 0.99 USD, and answers every purchase unpaid through OnPurchaseFailed.
// Nothing here can make a purchase pass.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    public enum InitializationFailureReason
    {
        NoProductsAvailable
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined,
        ProductUnavailable,
        SignatureInvalid,
        Unknown
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public interface IPurchasingModule
    {
    }

    public interface IExtensionProvider
    {
    }

    public interface IStoreController
    {
        ProductCollection products { get; }

        void InitiatePurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);

        void OnInitializeFailed(InitializationFailureReason error);

        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);

        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class IDs
    {
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> Products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            // Unity IAP builds the configuration from the given modules; this stub ignores them.
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            // Unity IAP keeps the product type and store IDs in the definition; here only the id
            // is kept, and a repeated id keeps its first entry.
            if (Products.All(p => p.id != id))
            {
                Products.Add(new ProductDefinition(id));
            }
            return this;
        }
    }

    public class ProductDefinition
    {
        internal ProductDefinition(string id)
        {
            this.id = id;
        }

        public string id { get; private set; }
    }

    public class ProductMetadata
    {
        internal ProductMetadata(string title, decimal price, string currency)
        {
            localizedTitle = title;
            localizedPrice = price;
            isoCurrencyCode = currency;
        }

        public string localizedTitle { get; private set; }

        public decimal localizedPrice { get; private set; }

        public string isoCurrencyCode { get; private set; }
    }

    // Never bought here: no receipt and no transaction.
    public class Product
    {
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
            metadata = new ProductMetadata(definition.id, 0.99m, "USD");
        }

        public ProductDefinition definition { get; private set; }

        public ProductMetadata metadata { get; private set; }

        public bool availableToPurchase
        {
            // Always true here, whereas Unity IAP reports what the store says of each product.
            get { return true; }
        }

        public string transactionID
        {
            get { return null; }
        }

        public string receipt
        {
            get { return null; }
        }

        public bool hasReceipt
        {
            get { return false; }
        }
    }

    public class ProductCollection
    {
        internal ProductCollection(Product[] all)
        {
            this.all = all;
        }

        public Product[] all { get; private set; }

        public Product WithID(string id)
        {
            return all.FirstOrDefault(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }
    }

    public static class UnityPurchasing
    {
        private class Store : IStoreController, IExtensionProvider
        {
            private readonly IStoreListener _listener;

            internal Store(IStoreListener listener, Product[] products)
            {
                _listener = listener;
                this.products = new ProductCollection(products);
            }

            public ProductCollection products { get; private set; }

            // The payment is never taken: the store answers on the next frame that it was declined.
            public void InitiatePurchase(Product product)
            {
                PlayerLoop.Post(() => _listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined));
            }
        }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            PlayerLoop.Post(() =>
            {
                // Unity IAP asks the store about the products before answering; here each added
                // product counts as found, so only a null builder or one with no products fails.
                if (builder == null || builder.Products.Count == 0)
                {
                    listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                    return;
                }
                var store = new Store(listener, builder.Products.Select(d => new Product(d)).ToArray());
                listener.OnInitialized(store, store);
            });
        }
    }
}
