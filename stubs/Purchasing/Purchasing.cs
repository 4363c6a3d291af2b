// Stand-in for Unity IAP (UnityEngine.Purchasing), a billing service here: the store initialises with the products
// it is given and answers unpaid: a purchase fails and a restore finds nothing. Only a test's own call (StoreAnswers)
// may make it pay; it then hands the listener the product with a receipt, as Google Play would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UniRx;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription,
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending,
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        SignatureInvalid,
        UserCancelled,
        PaymentDeclined,
        DuplicateTransaction,
        Unknown,
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown,
    }

    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    public static class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }

    public static class AmazonApps
    {
        public const string Name = "AmazonAppStore";
    }

    public static class MacAppStore
    {
        public const string Name = "MacAppStore";
    }

    public static class FacebookStore
    {
        public const string Name = "facebook";
    }

    // Store name → the product's id on that store.
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> storeIds = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (var store in stores)
                storeIds[store] = id;
        }

        internal string For(string store) => storeIds.TryGetValue(store, out var id) ? id : null;

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => storeIds.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ProductDefinition
    {
        internal ProductDefinition(string id, string storeSpecificId, ProductType type)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
            this.type = type;
        }

        public string id { get; }

        public string storeSpecificId { get; }

        public ProductType type { get; }
    }

    // The stand-in store lists no prices: the price text is empty and the price 0.
    public class ProductMetadata
    {
        public string localizedPriceString => "";

        public decimal localizedPrice => 0m;

        public string isoCurrencyCode => "USD";
    }

    public class Product
    {
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
        }

        public ProductDefinition definition { get; }

        public ProductMetadata metadata { get; } = new ProductMetadata();

        /// <summary>
        /// Always true here; in Unity IAP this reflects whether the store offers the product.
        /// </summary>
        public bool availableToPurchase => true;

        public string receipt { get; internal set; }
    }

    public class ProductCollection
    {
        internal readonly List<Product> list = new List<Product>();

        public Product WithID(string id) => list.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; }
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);

        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);

        void OnPurchaseFailed(Product i, PurchaseFailureReason p);

        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }

        void InitiatePurchase(Product product);

        void ConfirmPendingPurchase(Product product);
    }

    public interface IStoreExtension
    {
    }

    public interface IGooglePlayStoreExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IPurchasingModule
    {
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        /// <summary>
        /// The modules passed in are ignored; Unity IAP builds its store from them.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            // Only the Google Play id is taken, else the logical id; Unity IAP picks the id for
            // the store the app runs on.
            products.Add(new ProductDefinition(id, storeIDs?.For(GooglePlay.Name) ?? id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        // The store answers on the next frame, as a real store answers later.
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new StandInStore(listener, builder.products);
            // OnInitializeFailed is never raised here; Unity IAP calls it when the store cannot
            // start.
            Observable.NextFrame().Subscribe(_ => listener.OnInitialized(store, store));
        }
    }

    // Stand-in only: what the store answers. It answers unpaid unless a test sets otherwise.
    public static class StoreAnswers
    {
        // A purchase is paid for.
        public static bool Pay;

        // Non-consumable product ids (logical ids) that the account owns, found by a restore.
        public static readonly HashSet<string> Owned = new HashSet<string>();
    }

    sealed class StandInStore : IStoreController, IExtensionProvider, IGooglePlayStoreExtensions
    {
        readonly IStoreListener listener;
        int transactions;

        public StandInStore(IStoreListener listener, IEnumerable<ProductDefinition> definitions)
        {
            this.listener = listener;
            products.list.AddRange(definitions.Select(d => new Product(d)));
        }

        public ProductCollection products { get; } = new ProductCollection();

        public T GetExtension<T>() where T : IStoreExtension => (T)(object)this;

        public void InitiatePurchase(Product product)
        {
            Observable.NextFrame().Subscribe(_ =>
            {
                if (!StoreAnswers.Pay)
                {
                    Console.WriteLine("[Store] purchase of " + product.definition.storeSpecificId + " declined");
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                Deliver(product);
            });
        }

        public void ConfirmPendingPurchase(Product product)
        {
            // Only prints; in Unity IAP this finishes a purchase that was left Pending with the
            // store.
            Console.WriteLine("[Store] purchase of " + product.definition.storeSpecificId + " completed");
        }

        public void RestoreTransactions(Action<bool> callback)
        {
            var owned = products.list.Where(p => p.definition.type == ProductType.NonConsumable && StoreAnswers.Owned.Contains(p.definition.id)).ToList();
            owned.ForEach(Deliver);
            // The callback gets true only when something was found; in Unity IAP it reports
            // whether the restore itself succeeded.
            callback(owned.Count > 0);
        }

        // Google Play's receipt: the purchase data and its signature inside Unity IAP's receipt.
        void Deliver(Product product)
        {
            var data = JsonConvert.SerializeObject(new
            {
                orderId = "GPA.0000-" + ++transactions,
                productId = product.definition.storeSpecificId,
                purchaseTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
                purchaseState = 0,
            });
            // Google Play signs its purchase data; here the signature is empty.
            var payload = JsonConvert.SerializeObject(new { json = data, signature = "" });
            product.receipt = JsonConvert.SerializeObject(new { Store = GooglePlay.Name, TransactionID = "GPA.0000-" + transactions, Payload = payload });
            // The returned Pending or Complete is ignored; Unity IAP keeps a Pending purchase open
            // until ConfirmPendingPurchase.
            listener.ProcessPurchase(new PurchaseEventArgs(product));
        }
    }
}
