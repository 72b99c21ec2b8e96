// Stand-in for Unity IAP (UnityEngine.Purchasing), a billing service, not rebuilt: products come
// from the builder's ids with the stand-in's own prices, and every purchase answers unpaid
// (OnPurchaseFailed). Only a test's own call to UnityPurchasing.PayNextPurchaseForTest makes the
// next purchase paid.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PurchasingUnavailable, PaymentDeclined, Unknown }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public interface IExtensionProvider { }
    public interface IPurchasingModule { }
    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }
    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class IDs : Dictionary<string, string> { public new void Add(string id, string store) { this[store] = id; } }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        public static ConfigurationBuilder Instance(IPurchasingModule module) { return new ConfigurationBuilder(); }
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIds = null)
        {
            // The storeIds argument is ignored and storeSpecificId is always the plain id, whereas
            // Unity IAP takes each store's own product id from the IDs it is given.
            products.Add(new ProductDefinition { id = id, storeSpecificId = id, type = type });
            return this;
        }
    }

    public class ProductDefinition { public string id, storeSpecificId; public ProductType type; }
    public class ProductMetadata
    {
        public string isoCurrencyCode = "USD", localizedDescription = "", localizedPriceString;
        public decimal localizedPrice;
    }
    public class Product
    {
        public ProductDefinition definition;
        public ProductMetadata metadata;
        public bool availableToPurchase = true;
    }
    public class ProductCollection
    {
        internal readonly List<Product> list = new List<Product>();
        public Product[] all { get { return list.ToArray(); } }
        public Product WithID(string id) { return list.FirstOrDefault(p => p.definition.id == id); }
    }
    public class PurchaseEventArgs { public Product purchasedProduct { get; internal set; } }

    public static class UnityPurchasing
    {
        static bool payNext;
        /// <summary>For a test's own call only: the next purchase is paid.</summary>
        public static void PayNextPurchaseForTest() { payNext = true; }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var c = new Controller(listener);
            int i = 0;
            foreach (var d in builder.products)
            {
                decimal price = 0.99m + i++;
                c.products.list.Add(new Product { definition = d, metadata = new ProductMetadata { localizedPrice = price, localizedPriceString = "$" + price.ToString(System.Globalization.CultureInfo.InvariantCulture) } });
            }
            // OnInitialized is called before Initialize returns, whereas Unity IAP answers later
            // and asynchronously, so listener code runs earlier here than it would in a build.
            listener.OnInitialized(c, new Extensions());
        }

        class Extensions : IExtensionProvider { }
        class Controller : IStoreController
        {
            readonly IStoreListener listener;
            public Controller(IStoreListener l) { listener = l; }
            public ProductCollection products { get; } = new ProductCollection();
            public void InitiatePurchase(Product p)
            {
                if (!payNext) { listener.OnPurchaseFailed(p, PurchaseFailureReason.PaymentDeclined); return; }
                payNext = false;
                // The returned PurchaseProcessingResult is ignored, so Pending acts like Complete
                // here; in Unity IAP a Pending purchase stays open until ConfirmPendingPurchase is
                // called.
                listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = p });
            }
        }
    }
}
