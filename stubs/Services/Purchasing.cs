// Stand-in for Unity IAP (a billing service): initialising lists the products asked for, each with
// a price string; every purchase fails as unpaid. Only a test's own call (CompletePurchaseForTest)
// may mark a purchase paid.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Builds a store at once from the products a builder lists, with made-up prices, and fails
    /// every purchase. Only CompletePurchaseForTest hands a product to ProcessPurchase as paid.
    /// </summary>
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
    public enum PurchaseProcessingResult { Complete, Pending }

    public class ProductDefinition
    {
        public string id { get; internal set; }
        public ProductType type { get; internal set; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public ProductMetadata metadata { get; internal set; }
        public string transactionID { get; internal set; }
    }

    public class ProductCollection
    {
        internal readonly List<Product> list = new List<Product>();
        public Product WithID(string id) { return list.FirstOrDefault(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
        void InitiatePurchase(string productId);
        void ConfirmPendingPurchase(Product product);
    }

    public interface IExtensionProvider { }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition { id = id, type = type });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        private class Store : IStoreController, IExtensionProvider
        {
            internal IStoreListener listener;
            public ProductCollection products { get; } = new ProductCollection();
            public void InitiatePurchase(string productId) { InitiatePurchase(products.WithID(productId)); }
            public void InitiatePurchase(Product product)
            {
                // Unlike Unity IAP, no payment is ever taken: a known product fails as
                // PaymentDeclined, and an unknown id fails as ProductUnavailable.
                listener.OnPurchaseFailed(product, product == null ? PurchaseFailureReason.ProductUnavailable : PurchaseFailureReason.PaymentDeclined);
            }
            public void ConfirmPendingPurchase(Product product) { }
        }

        private static Store store;
        private static int transactions;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            store = new Store { listener = listener };
            // Prices follow list order, not a store: the first product shows $0.99, the second
            // $1.99.
            for (var i = 0; i < builder.products.Count; i++)
                store.products.list.Add(new Product
                {
                    definition = builder.products[i],
                    metadata = new ProductMetadata { localizedPriceString = "$" + (0.99m + i).ToString("0.00") }
                });
            // The listener is called back before Initialize returns.
            listener.OnInitialized(store, store);
        }

        /// <summary>For tests only: reports the product as bought and paid, as the store would.</summary>
        public static PurchaseProcessingResult CompletePurchaseForTest(string productId)
        {
            var product = store.products.WithID(productId);
            product.transactionID = "test-" + ++transactions;
            return store.listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
        }
    }
}
