/*
 * Sells nine consumable in-app products through Unity IAP and turns each completed purchase into
 * an in-game reward. InitializePurchasing registers every product under its generic id, with
 * per-store ids taken from the same index of the two store arrays. Unity IAP answers
 * asynchronously through OnInitialized, OnInitializeFailed, ProcessPurchase and OnPurchaseFailed.
 * The store controller is static, so a later instance reuses it and only rebuilds its product
 * list. ProcessPurchase picks the reward by the index of the matched id, then records the purchase
 * with DB.AddIAP.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

public class PurchaseManager : Singleton<PurchaseManager>, IStoreListener
{
    /// <summary>
    /// Static so the controller outlives this instance. IsInitialized needs this field and the
    /// extension provider both set, which happens together in OnInitialized.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;

    // Product ids and their store specific counterparts, in the same order
    private static string[] productIDs = new string[] { "5000 Gold", "20000 Gold", "60000 Gold", "120000 Gold", "360000 Gold", "900000 Gold", "WelcomePack", "scratch_all", "golden_scratch" };
    /// <summary>
    /// Both store arrays must match productIDs in length and order, because InitializePurchasing
    /// reads them with productIDs' index; a shorter array throws IndexOutOfRangeException during
    /// registration.
    /// </summary>
    private static string[] productIDs_googlePlay = new string[] { "coinspack1", "coinspack2", "coinspack3", "coinspack4", "coinspack5", "coinspack6", "starter_package", "scratch_all", "golden_scratch" };
    private static string[] productIDs_IOS = new string[] { "coinspack1", "coinspack2", "coinspack3", "coinspack4", "coinspack5", "coinspack6", "starter_package", "scratch_all", "golden_scratch" };

    private DBManagementForMain DB;
    public IAPWindow iWindow;
    public BoardManager boardManager;
    /// <summary>
    /// Filled by GetAllProduct with one PurchaseNode per store product; it is appended to and never
    /// cleared here.
    /// </summary>
    public List<PurchaseNode> productList = new List<PurchaseNode>();

    private void Awake()
    {
        // When an earlier instance has already initialized the static controller, Initialize is
        // skipped and products are read at once instead of waiting for OnInitialized.
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
        else
        {
            GetAllProduct(m_StoreController);
        }

        DB = Singleton<DBManagementForMain>.Instance;
    }

    public void InitializePurchasing()
    {
        if (IsInitialized()) { return; }

        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        for (int i = 0; i < productIDs.Length; i++)
        {
            IDs storeIds = new IDs();
            storeIds.Add(productIDs_googlePlay[i], "GooglePlay");
            storeIds.Add(productIDs_IOS[i], "AppleAppStore");
            // Consumable lets the same product be bought repeatedly; the generic id is what
            // ProcessPurchase later matches.
            builder.AddProduct(productIDs[i], ProductType.Consumable, storeIds);
        }

        // Initialization is asynchronous; until OnInitialized runs, IsInitialized is false and
        // BuyProductID only logs and returns.
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    /// <summary>
    /// i indexes productIDs: 0 to 5 are the gold packs, 6 the welcome pack, 7 and 8 the scratch
    /// products. The index is read here, outside BuyProductID's try, so an out-of-range i throws to
    /// the caller.
    /// </summary>
    public void BuyConsumable(int i)
    {
        BuyProductID(productIDs[i]);
    }

    private void BuyProductID(string productId)
    {
        try
        {
            if (!IsInitialized())
            {
                Debug.Log("BuyProductID FAIL. Not initialized.");
                return;
            }

            // Looks the product up by its generic id; the store-specific mapping is handled by
            // Unity IAP.
            Product product = m_StoreController.products.WithID(productId);

            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // The outcome arrives later through ProcessPurchase on success or OnPurchaseFailed
                // otherwise.
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        catch (Exception e)
        {
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
        GetAllProduct(m_StoreController);
    }

    // Collects price and description of every product for the shop window
    public void GetAllProduct(IStoreController controller)
    {
        foreach (Product product in m_StoreController.products.all)
        {
            ProductMetadata meta = product.metadata;
            // localizedPrice is a decimal, narrowed to float for PurchaseNode; the formatted price
            // string is kept alongside for display.
            productList.Add(new PurchaseNode(meta.isoCurrencyCode, meta.localizedDescription, (float)meta.localizedPrice, meta.localizedPriceString));
        }
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // definition.id is the generic id, so it is compared against productIDs and not the store
        // arrays.
        string id = args.purchasedProduct.definition.id;

        // The first index that matches decides the reward, so the amounts below depend on each
        // product's position in productIDs.
        if (IsProduct(id, 0))
        {
            Debug.LogWarning("5K gold");
            AddCoins(5000);
            DB.AddIAP(productIDs[0]);
        }
        else if (IsProduct(id, 1))
        {
            Debug.LogWarning("20K gold");
            AddCoins(20000);
            DB.AddIAP(productIDs[1]);
        }
        else if (IsProduct(id, 2))
        {
            Debug.LogWarning("60K gold");
            AddCoins(60000);
            DB.AddIAP(productIDs[2]);
        }
        else if (IsProduct(id, 3))
        {
            Debug.LogWarning("120K gold");
            AddCoins(120000);
            DB.AddIAP(productIDs[3]);
        }
        else if (IsProduct(id, 4))
        {
            Debug.LogWarning("360K gold");
            AddCoins(360000);
            DB.AddIAP(productIDs[4]);
        }
        else if (IsProduct(id, 5))
        {
            Debug.LogWarning("900K gold");
            AddCoins(900000);
            DB.AddIAP(productIDs[5]);
        }
        else if (IsProduct(id, 6))
        {
            Debug.LogWarning("15K gold");
            // The welcome pack also notifies the IAP window, starts the board manager's package
            // coroutine and grants 15000 coins.
            iWindow.CheckIfWelcomePackCanBought();
            StartCoroutine(boardManager.SellPackageControl());
            AddCoins(15000);
            DB.AddIAP(productIDs[6]);
        }
        else if (IsProduct(id, 7))
        {
            Debug.LogWarning("ScratchAll");
            // Requires a LuckyScratchManager in the loaded scenes, because FindObjectOfType is
            // used to reach it.
            FindObjectOfType<LuckyScratchManager>().UnlockAllDays();
            DB.AddIAP(productIDs[7]);
        }
        else if (IsProduct(id, 8))
        {
            Debug.LogWarning("Golden scratch");
            FindObjectOfType<LuckyScratchManager>().BuyGoldenScratch();
            DB.AddIAP(productIDs[8]);
        }
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", id));
        }

        // Complete is returned on every path, including an unrecognized id, so Unity IAP treats
        // each transaction as finished and does not deliver it again.
        return PurchaseProcessingResult.Complete;
    }

    // Checks the purchased id against a product and logs a match
    private bool IsProduct(string id, int index)
    {
        // Ordinal comparison is exact and case-sensitive: "welcomepack" would not match index 6.
        if (!string.Equals(id, productIDs[index], StringComparison.Ordinal)) { return false; }

        Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", id));
        return true;
    }

    private void AddCoins(int amount)
    {
        // Passes the pack's amount unchanged to EconomyManager.SetCoin.
        Singleton<EconomyManager>.Instance.SetCoin(amount);
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // Logs the store-specific id, not the generic id that ProcessPurchase matches.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
