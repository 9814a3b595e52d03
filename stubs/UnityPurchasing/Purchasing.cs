// Stand-in for Unity IAP (UnityEngine.Purchasing): a store that knows the products the game
// configures, knows no prices and declines every payment. Only a test may set
// UnityPurchasing.Pays; then a purchase is paid, gets a receipt that CrossPlatformValidator
// accepts, and goes to the listener's ProcessPurchase.
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing.Security;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable }
    public enum PurchaseProcessingResult { Complete }
    public enum PurchaseFailureReason { PaymentDeclined }
    public enum InitializationFailureReason { NoProductsAvailable }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider { T GetExtension<T>(); }
    public interface IAppleExtensions { void RestoreTransactions(Action<bool> callback); }
    public interface IMicrosoftConfiguration { bool useMockBillingSystem { get; set; } }
    public interface IGooglePlayConfiguration { void SetPublicKey(string key); }

    /// <summary>Holds the store settings. Mock billing is recorded but never pays.</summary>
    public class StandardPurchasingModule : IMicrosoftConfiguration, IGooglePlayConfiguration
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }

        public bool useMockBillingSystem { get; set; }

        // Receipts are checked against the ones this store issued, so the key is not needed.
        public void SetPublicKey(string key) { }
    }

    public class ConfigurationBuilder
    {
        readonly StandardPurchasingModule module;
        internal readonly List<Product> products = new List<Product>();

        ConfigurationBuilder(StandardPurchasingModule module) { this.module = module; }

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(module); }

        public T Configure<T>() { return (T)(object)module; }

        public void AddProduct(string id, ProductType type) { products.Add(new Product(id)); }
    }

    public static class UnityPurchasing
    {
        /// <summary>For tests only: while true the store pays for purchases. Nothing else sets it.</summary>
        public static bool Pays;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.products.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            Store store = new Store(listener, builder.products.ToArray());
            listener.OnInitialized(store, store);
        }
    }

    class Store : IStoreController, IExtensionProvider, IAppleExtensions
    {
        readonly IStoreListener listener;

        public Store(IStoreListener listener, Product[] all)
        {
            this.listener = listener;
            foreach (Product product in all) product.availableToPurchase = true;
            products = new ProductCollection(all);
        }

        public ProductCollection products { get; }

        public void InitiatePurchase(Product product)
        {
            if (!UnityPurchasing.Pays)
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            product.receipt = PurchaseReceipt.Issue(product.definition.storeSpecificId);
            listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        public T GetExtension<T>() { return (T)(object)this; }

        // Every product is consumable: there is nothing to restore.
        public void RestoreTransactions(Action<bool> callback) { callback(false); }
    }

    public class ProductCollection
    {
        internal ProductCollection(Product[] all) { this.all = all; }

        public Product[] all { get; }

        public Product WithID(string id) { return Array.Find(all, p => p.definition.id == id); }
    }

    public class Product
    {
        internal Product(string id) { definition = new ProductDefinition(id); }

        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; } = new ProductMetadata();
        public bool availableToPurchase { get; internal set; }
        public string receipt { get; internal set; }
        public bool hasReceipt { get { return !string.IsNullOrEmpty(receipt); } }
    }

    public class ProductDefinition
    {
        internal ProductDefinition(string id) { this.id = id; }

        public string id { get; }
        public string storeSpecificId { get { return id; } }
    }

    /// <summary>The store has no price list: price unknown (no price string, so the game shows its
    /// own default price; 0 and no currency or description).</summary>
    public class ProductMetadata
    {
        public decimal localizedPrice { get; }
        public string localizedPriceString { get; }
        public string isoCurrencyCode { get; }
        public string localizedDescription { get; }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }

        public Product purchasedProduct { get; }
    }
}
