/*
 * Keeps one store listener alive across scenes and turns store results into saved game state.
 * Start registers five consumable hint products and one non-consumable remove-ads product, then
 * starts Unity IAP with itself as listener. OnInitialized keeps the controller that the Buy
 * methods need. ProcessPurchase either records remove-ads and hides the banner, or adds the hint
 * count found at the product's index.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Buys hints and the ad-free version through the store. One instance survives scene changes; a
/// second copy destroys itself.
/// </summary>
public class Purchaser : MonoBehaviour, IStoreListener
{
    public static Purchaser Instanse
    {
        get; set;
    }

    const string REMOVE_ADS = "remove_ads";
    static readonly string[] HINT_PRODUCTS = { "hints_5", "hints_10", "hints_25", "hints_60", "hints_125" };
    /// <summary>
    /// Parallel to HINT_PRODUCTS: the same index links a product to its count, so hints_25 at index
    /// 2 adds 25.
    /// </summary>
    static readonly int[] HINT_COUNTS = { 5, 10, 25, 60, 125 };

    IStoreController m_StoreController;

    private void Start()
    {
        // The home scene makes a Purchaser each time it loads, so later copies destroy themselves
        // here and the first keeps its store controller.
        if (Instanse != null && Instanse != this)
        {
            Destroy(this.gameObject);
            return;
        }
        Instanse = this;
        DontDestroyOnLoad(this.gameObject);

        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (string product in HINT_PRODUCTS)
        {
            builder.AddProduct(product, ProductType.Consumable);
        }
        builder.AddProduct(REMOVE_ADS, ProductType.NonConsumable);
        UnityPurchasing.Initialize(this, builder);
    }

    public void Buy5Hint()
    {
        BuyProductID(HINT_PRODUCTS[0]);
    }

    public void Buy10Hint()
    {
        BuyProductID(HINT_PRODUCTS[1]);
    }

    public void Buy25Hint()
    {
        BuyProductID(HINT_PRODUCTS[2]);
    }

    public void Buy60Hint()
    {
        BuyProductID(HINT_PRODUCTS[3]);
    }

    public void Buy125Hint()
    {
        BuyProductID(HINT_PRODUCTS[4]);
    }

    public void BuyAdFreeVersion()
    {
        BuyProductID(REMOVE_ADS);
    }

    void BuyProductID(string productId)
    {
        // A purchase asked for before OnInitialized has run is only logged.
        if (m_StoreController == null)
        {
            Debug.Log("Store not initialized");
            return;
        }
        m_StoreController.InitiatePurchase(m_StoreController.products.WithID(productId));
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_StoreController = controller;
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        string id = args.purchasedProduct.definition.id;
        if (id == REMOVE_ADS)
        {
            Helper.SetRemoveAdsValue(1);
            AdManager.Instanse.HideBanner();
        }
        else
        {
            Helper.AddHints(HINT_COUNTS[Array.IndexOf(HINT_PRODUCTS, id)]);
        }
        // Complete tells the store that the purchase has been fully handled.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log("Purchase failed: " + product.definition.id + ", " + failureReason);
    }
}
