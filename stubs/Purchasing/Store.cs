// Stand-in for the Unity IAP store (UnityEngine.Purchasing): no store is reached and nothing is ever
// charged. Initialising succeeds at once; every purchase is answered unpaid through the listener's
// OnPurchaseFailed. Only a test's own call to UnityPurchasing.PayNextPurchase lets the next one
// through, to the listener's ProcessPurchase.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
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
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public class ProductDefinition
    {
        public string id { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();

        public Product WithID(string id)
        {
            return all.FirstOrDefault(product => product.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly ProductCollection products = new ProductCollection();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            // The product type is dropped here, while the real Unity IAP builder keeps it in the
            // product definition.
            products.all.Add(new Product { definition = new ProductDefinition { id = id } });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        private static bool m_PayNext;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Store store = new Store(listener, builder.products);
            // OnInitialized is called at once, inside Initialize, with one object as both
            // controller and extension provider. The real Unity IAP answers later, after reaching
            // the store, and can call OnInitializeFailed instead.
            listener.OnInitialized(store, store);
        }

        /// <summary>
        /// Test side only: the next purchase is paid. The start never calls this.
        /// </summary>
        public static void PayNextPurchase()
        {
            m_PayNext = true;
        }

        class Store : IStoreController, IExtensionProvider
        {
            private readonly IStoreListener m_Listener;

            public Store(IStoreListener listener, ProductCollection products)
            {
                m_Listener = listener;
                this.products = products;
            }

            public ProductCollection products { get; }

            public void InitiatePurchase(Product product)
            {
                Host.Tell("store", "purchase " + product.definition.id + (m_PayNext ? " paid" : " unpaid"));
                if (m_PayNext)
                {
                    m_PayNext = false;
                    m_Listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                }
                else
                {
                    m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                }
            }
        }
    }
}
