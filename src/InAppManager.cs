/*
 * Runs in-app purchasing on Unity IAP. Start registers every SKU in skuListAndroid as a consumable
 * and initializes the store, and OnInitialized keeps the controller in static fields that the
 * purchase, restore and price queries all check. A purchase starts with PurchaseProduct, which
 * stores the package code, status and callback in fields. The store later calls ProcessPurchase,
 * which validates the receipt, grants goods through AddItem using those stored fields, adds VIP
 * points by SKU position, shows a confirmation popup and reports to analytics. RestorePurchases
 * works only on Apple platforms and re-sets unlock flags in PlayerPrefs for products whose
 * receipts validate. Player state is kept in PlayerPrefs keys or in the ItemManager and GoldInapp
 * singletons.
 */
using System;
using System.Collections.Generic;
using TordeFen;
using Localization;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

public class InAppManager : Singleton<InAppManager>, IStoreListener
{
    //
    // Fields
    //
    private bool _isInitialized;
    /// <summary>
    /// Caller's result handler, set by PurchaseProduct and invoked by ProcessPurchase on success
    /// and by OnPurchaseFailed on failure. Nothing here clears it, so after the first
    /// PurchaseProduct call it stays set, and every later valid purchase, including restored ones,
    /// runs the VIP and popup block in ProcessPurchase.
    /// </summary>
    private Action<PurchaseCallBack> inAppCallback;

    /// <summary>
    /// Passed to the Google Play configuration as its public key in Start, before the store is
    /// initialized; changing it later has no effect on a store that is already set up.
    /// </summary>
    public string lincenseKey;

    /// <summary>
    /// Product IDs registered with the store. Their positions matter: valueVip[i] gives the VIP
    /// points for skuListAndroid[i], and RestorePurchases reads fixed indices up to 68, so
    /// reordering or shortening this list changes both rewards and restores.
    /// </summary>
    public List<string> skuListAndroid;

    /// <summary>
    /// Static, so the controller survives scene reloads and is shared by every instance; it stays
    /// null until OnInitialized runs and stays null if initialization fails.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;
    private ProductMetadata m_ProductMetadata;

    /// <summary>
    /// Package code or gold amount for the pending purchase, written by PurchaseProduct and read by
    /// AddItem from ProcessPurchase. It holds the last value set, so a purchase processed without a
    /// preceding PurchaseProduct call uses the previous code, or 0 if none was ever set.
    /// </summary>
    private int coin;

    /// <summary>
    /// Chooses which switch in AddItem interprets coin; the same coin value grants different goods
    /// under different statuses.
    /// </summary>
    private IapStatus iapStatus;

    /// <summary>
    /// Set to true when a restore starts on Apple platforms. The next purchase that ProcessPurchase
    /// handles with a callback set skips VIP points and clears the flag, so a restored transaction
    /// does not add VIP points a second time.
    /// </summary>
    private bool isClickRestore;

    /// <summary>
    /// VIP points per product, kept in step with skuListAndroid by index: the product at
    /// skuListAndroid[i] adds valueVip[i]. For example, the SKU at index 0 adds 10 points and the
    /// one at index 65 adds 150. The table has 108 entries, so any SKU matched at index 108 or
    /// above has no entry here.
    /// </summary>
    private int[] valueVip = new[]
    {
        10,//mua lan 1
        20,//mua lan 2
        5,//mua lan 3
        4,//mua lan 4
        20,//mua lan 5
        7,//mua lan 6
        30,//mua lan 7
        1,//mua lan 8
        20,//mua lan 9
        7,//mua lan 10
        1,//mua lan 11
        20,//mua lan 12
        1,//mua lan 13
        10,//mua lan 14
        5,//mua lan 15
        10,//mua lan 16
        10,//mua lan 17
        3,//mua lan 18
        50,//mua lan 19
        1,//mua lan 20
        20,//mua lan 21
        10,//mua lan 22
        10,//mua lan 23
        8,//mua lan 24
        3,//mua lan 25
        3,//mua lan 26
        5,//mua lan 27
        15,//mua lan 28
        7,//mua lan 29
        2,//mua lan 30
        2,//mua lan 31
        6,//mua lan 32
        20,//mua lan 33
        10,//mua lan 34
        30,//mua lan 35
        10,//mua lan 36
        8,//mua lan 37
        1,//mua lan 38
        15,//mua lan 39
        20,//mua lan 40
        6,//mua lan 41
        10,//mua lan 42
        3,//mua lan 43
        10,//mua lan 44
        20,//mua lan 45
        5,//mua lan 46
        4,//mua lan 47
        15,//mua lan 48
        50,//mua lan 49
        5,//mua lan 50
        30,//mua lan 51
        4,//mua lan 52
        5,//mua lan 53
        1,//mua lan 54
        3,//mua lan 55
        5,//mua lan 56
        10,//mua lan 57
        20,//mua lan 58
        1,//mua lan 59
        1,//mua lan 60
        2,//mua lan 61
        5,//mua lan 62
        10,//mua lan 63
        50,//mua lan 64
        40,//mua lan 65
        150,//mua lan 66
        100,//mua lan 67
        100,//mua lan 68
        70,//mua lan 69
        30,//mua lan 70
        20,//mua lan 71
        20,//mua lan 72
        5,//mua lan 73
        10,//mua lan 74
        40,//mua lan 75
        5,//mua lan 76
        10,//mua lan 77
        15,//mua lan 78
        25,//mua lan 79
        50,//mua lan 80
        20,//mua lan 81
        30,//mua lan 82
        30,//mua lan 83
        10,//mua lan 84
        50,//mua lan 85
        10,//mua lan 86
        7,//mua lan 87
        20,//mua lan 88
        20,//mua lan 89
        10,//mua lan 90
        5,//mua lan 91
        10,//mua lan 92
        20,//mua lan 93
        5,//mua lan 94
        10,//mua lan 95
        20,//mua lan 96
        1,//mua lan 97
        3,//mua lan 98
        5,//mua lan 99
        10,//mua lan 100
        20,//mua lan 101
        50,//mua lan 102
        1,//mua lan 103
        3,//mua lan 104
        5,//mua lan 105
        10,//mua lan 106
        20,//mua lan 107
        50,//mua lan 108
    };

    private static string kProductNameAppleSubscription = "com.unity3d.subscription.new";
    private static string kProductNameGooglePlaySubscription = "com.unity3d.subscription.original";
    /// <summary>
    /// Ascending VIP thresholds. The VIP level is the first index whose threshold is above the
    /// player's total points, and 12 once the total reaches the last threshold. With 0 points the
    /// level is 0, with 15 points it is 4 (15 is below 20 but not below 10), and with 2500 points
    /// it is 12.
    /// </summary>
    private int[] _pointVipMax = new[]
    {
        1,    //0
        2,    //1
        5,    //2
        10,   //3
        20,   //4
        50,   //5
        100,  //6
        200,  //7
        500,  //8
        1000, //9
        1500, //10
        2000  //11
    };

    //
    // Methods
    //
    private void OnEnable()
    {
        if (IsInitialized())
            return;
    }

    /// <summary>
    /// Both the controller and the extension provider must be set. They are assigned together in
    /// OnInitialized, so this is false before initialization finishes and stays false after a
    /// failed initialization.
    /// </summary>
    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    // Use this for initialization
    private void Start()
    {
        // Builds the store configuration. Every product must be added here before
        // UnityPurchasing.Initialize, because the store only knows products declared in this
        // builder.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        // Affects only the Microsoft store configuration. The Google Play settings below are
        // configured separately.
        builder.Configure<IMicrosoftConfiguration>().useMockBillingSystem = true;
        var googleConfig = builder.Configure<IGooglePlayConfiguration>();
        // Google Play uses this public key to check receipt signatures. It is read from the
        // serialized field at Start, so it must be set in the inspector beforehand.
        googleConfig.SetPublicKey(lincenseKey);

        // Every SKU is declared Consumable. Because ProcessPurchase returns Complete, the store
        // treats each purchase as consumed, and the same SKU can be bought again.
        for (var i = 0; i < skuListAndroid.Count; i++)
        {
            builder.AddProduct(skuListAndroid[i], ProductType.Consumable);
        }


        // Initialization is asynchronous. The store reports back through OnInitialized or
        // OnInitializeFailed on this object, and until then IsInitialized is false, so
        // PurchaseProduct and RestorePurchases only log and return.
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// Asks the Apple store to replay past transactions and, when the request succeeds, restores
    /// unlock flags from products that hold a validated receipt. Any other platform gets a failure
    /// popup. It does nothing but log if the store has not initialized yet.
    /// </summary>
    public void RestorePurchases()
    {
        BPDebug.LogMessage("RestorePurchases Click ...");
        if (!IsInitialized())
        {
            BPDebug.LogMessage("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // RestoreTransactions comes from the Apple extension, so only iOS and macOS players take
        // this branch.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            BPDebug.LogMessage("RestorePurchases started ...");
            // Set before the restore request so that restored transactions reaching
            // ProcessPurchase skip VIP points; the flag is cleared there once.
            isClickRestore = true;


            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // The callback receives whether the restore request succeeded. Work in it runs only on
            // success, but the continuation message after the loop is logged either way.
            apple.RestoreTransactions(result =>
            {
                if (result)
                {
                    // Checks every product the store knows, not only restored ones; any product
                    // with a validated receipt is treated as owned.
                    for (int i = 0; i < m_StoreController.products.all.Length; i++)
                    {
                        // The && short-circuits, so products without a receipt are never passed to
                        // IsReceiptValid and its validator.
                        if (m_StoreController.products.all[i].hasReceipt &&
                            IsReceiptValid(m_StoreController.products.all[i]))
                        {
                            BPDebug.LogMessage("Receipt " + m_StoreController.products.all[i].receipt);
                            // Each branch compares the product ID with a fixed position in
                            // skuListAndroid, and only the first matching position applies.
                            // Different positions can set the same key: positions 30 and 37 both
                            // set the pref for ship type 4. The indices read here go up to 68, so
                            // skuListAndroid needs at least 69 entries before any product reaches
                            // this chain.
                            if (string.Equals(m_StoreController.products.all[i].definition.id, skuListAndroid[7],
                                StringComparison.Ordinal)) //ads
                            {
                                PlayerPrefs.SetInt("RemoveAdsNew", 1);
                            }
                            else if (string.Equals(m_StoreController.products.all[i].definition.id, skuListAndroid[30],
                                StringComparison.Ordinal)) //code s4
                            {
                                PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(4), 1);
                            }
                            else if (string.Equals(m_StoreController.products.all[i].definition.id, skuListAndroid[37],
                                StringComparison.Ordinal)) //codes 4
                            {
                                PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(4), 1);
                            }
                            else if (string.Equals(m_StoreController.products.all[i].definition.id, skuListAndroid[3],
                                StringComparison.Ordinal)) //code s5
                            {
                                PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(5), 1);
                            }
                            else if (string.Equals(m_StoreController.products.all[i].definition.id, skuListAndroid[42],
                                StringComparison.Ordinal)) //code c5
                            {
                                PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(5), 1);
                            }
                            else if (string.Equals(m_StoreController.products.all[i].definition.id, skuListAndroid[40],
                                StringComparison.Ordinal)) //code cs5
                            {
                                PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(6), 1);
                            }
                            else if (string.Equals(m_StoreController.products.all[i].definition.id, skuListAndroid[51],
                                StringComparison.Ordinal)) //code s6
                            {
                                PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(6), 1);
                            }
                            else if (string.Equals(m_StoreController.products.all[i].definition.id, skuListAndroid[21],
                                StringComparison.Ordinal)) //code s7
                            {
                                PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(7), 1);
                            }
                            else if (string.Equals(m_StoreController.products.all[i].definition.id, skuListAndroid[5],
                                StringComparison.Ordinal)) //code b7
                            {
                                PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(7), 1);
                            }
                            else if (string.Equals(m_StoreController.products.all[i].definition.id, skuListAndroid[6],
                                StringComparison.Ordinal)) //code w7
                            {
                                PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(8), 1);
                            }
                            else if (string.Equals(m_StoreController.products.all[i].definition.id, skuListAndroid[11],
                                StringComparison.Ordinal)) //code ws7
                            {
                                PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(8), 1);
                            }
                            else if (string.Equals(m_StoreController.products.all[i].definition.id, skuListAndroid[63],
                                StringComparison.Ordinal)) //code f7 new
                            {
                                PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(9), 1);
                            }
                            else if (string.Equals(m_StoreController.products.all[i].definition.id, skuListAndroid[64],
                                StringComparison.Ordinal)) //code cf7 new
                            {
                                PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(9), 1);
                            }
                            else if (string.Equals(m_StoreController.products.all[i].definition.id, skuListAndroid[0],
                                StringComparison.Ordinal))
                            {
                                // Positions 0 and 9 both set the "x2Gold" flag, the same flag
                                // AddItem sets for code 10 under BuyItem.
                                PlayerPrefs.SetInt("x2Gold", 1);
                            }
                            else if (string.Equals(m_StoreController.products.all[i].definition.id, skuListAndroid[9],
                                StringComparison.Ordinal))
                            {
                                PlayerPrefs.SetInt("x2Gold", 1);
                            }
                            else if (string.Equals(m_StoreController.products.all[i].definition.id, skuListAndroid[67],
                                StringComparison.Ordinal))
                            {
                                // Positions 67 and 68 each set two ship prefs at once, for types 8
                                // and 9.
                                PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(8), 1);
                                PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(9), 1);
                            }
                            else if (string.Equals(m_StoreController.products.all[i].definition.id, skuListAndroid[68],
                                StringComparison.Ordinal))
                            {
                                PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(8), 1);
                                PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(9), 1);
                            }


                            // The success popup is shown once for each product with a validated
                            // receipt, including products whose ID matched none of the branches
                            // above, so restoring three such products opens it three times.
                            SingletonPopup<DialogConfirm>.Instance.Show(
                                TSingleton<LocalizationManager>.Instance.GetLocalizedValue(
                                    LocalizationKey.txt_restore_purchase_success),
                                null);
                        }
                    }
                }

                // Logged whether or not the request succeeded and whether anything was restored.
                BPDebug.LogMessage(
                    "RestorePurchases continuing: " + result +
                    ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            // Non-Apple platforms only get a localized failure popup and a log line; no flags
            // change.
            SingletonPopup<DialogConfirm>.Instance.Show(
                TSingleton<LocalizationManager>.Instance.GetLocalizedValue(
                    LocalizationKey.txt_restore_purchase_failded), null);
            BPDebug.LogMessage("RestorePurchases FAIL. Not supported on this platform. Current = " +
                               Application.platform);
        }
    }

    /// <summary>
    /// Starts a purchase. The package code, status and callback are stored before the
    /// initialization check, so they are overwritten even when the purchase cannot start. When the
    /// store is not initialized, or the SKU is unknown or not purchasable, it only logs and the
    /// callback is not invoked.
    /// </summary>
    public void PurchaseProduct(string sku, int mCoin, IapStatus miapStatus, Action<PurchaseCallBack> callback)
    {
        iapStatus = miapStatus;
        coin = mCoin;
        inAppCallback = callback;

        if (IsInitialized())
        {
            var product = m_StoreController.products.WithID(sku);

            // WithID returns null for an ID not declared in Start, so an SKU missing from
            // skuListAndroid fails here.
            if (product != null && product.availableToPurchase)
            {
                BPDebug.LogMessage(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // Asynchronous: the outcome arrives later through ProcessPurchase or
                // OnPurchaseFailed, which read the fields set above.
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                BPDebug.LogMessage(
                    "BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            BPDebug.LogMessage("BuyProductID FAIL. Not initialized.");
        }
    }

    /// <summary>
    /// Called by Unity IAP once initialization succeeds. Storing both references is what makes
    /// IsInitialized true and lets the Get* queries read product metadata.
    /// </summary>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }

    /// <summary>
    /// After a failure both references stay null, so purchases and restores only log, and the price
    /// and currency queries return their fallbacks.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        BPDebug.LogMessage("OnInitializeFailed InitializationFailureReason:" + error);
    }

    /// <summary>
    /// Runs the VIP, popup and callback steps of ProcessPurchase for a given product ID, without
    /// receipt validation, AddItem, purchase analytics or revenue tracking. It invokes
    /// inAppCallback without a null check, so PurchaseProduct must have set one first.
    /// </summary>
    private void TestPurchaseSuccess(string purchase_purchasedProduct_definition_id)
    {
        var vip = PlayerPrefs.GetInt("Vip", 0);
        DailyQuestManager.UpdateData(1, TypeDailyQuest.PVP, 20);
        // Purchase counting: with no VIP level the count is reset to 1. Otherwise an existing
        // non-zero count goes up by one, for example 3 becomes 4, and a count of 0 with a VIP
        // level stays 0.
        if (vip == 0)
        {
            PlayerPrefs.SetInt("TimesPurchase", 1);
        }
        else if (PlayerPrefs.GetInt("TimesPurchase", 0) != 0)
        {
            var times = PlayerPrefs.GetInt("TimesPurchase", 0);
            times++;
            PlayerPrefs.SetInt("TimesPurchase", times);
        }

        int vipPointTake = 0;
        // During a restore no VIP points are given; the flag is cleared instead so only one
        // processed purchase is skipped.
        if (!isClickRestore)
        {
            var vipPoint = PlayerPrefs.GetInt("PointVip", 0);
            // Scans every SKU, so a product listed twice adds points for both entries, while
            // vipPointTake keeps only the last match. An ID that matches nothing adds 0 but the
            // total is still saved.
            for (int i = 0; i < skuListAndroid.Count; i++)
            {
                if (skuListAndroid[i] == purchase_purchasedProduct_definition_id)
                {
                    vipPoint += valueVip[i];
                    vipPointTake = valueVip[i];
                }
            }

            PlayerPrefs.SetInt("PointVip", vipPoint);
            // Sets the VIP level from the new total. For example, 8 points stops at index 3
            // (threshold 10) and gives level 3. A total of 2000 or more never stops early, so the
            // last pass sets level 12.
            for (int i = 0; i < _pointVipMax.Length; i++)
            {
                if (vipPoint < _pointVipMax[i])
                {
                    Singleton<ItemManager>.Instance.SetVip(i, _pointVipMax.Length);
                    break;
                }

                if (i == _pointVipMax.Length - 1)
                {
                    Singleton<ItemManager>.Instance.SetVip(_pointVipMax.Length, _pointVipMax.Length);
                }
            }

            // Re-reads the stored level after SetVip and logs a "VIP-" event only if it differs
            // from the value read at the start of the method.
            var vipUp = PlayerPrefs.GetInt("Vip", 0);
            if (vipUp != vip)
            {
                Firebase.Analytics.FirebaseAnalytics.LogEvent("VIP-" + vipUp, string.Empty, 1);
            }
        }
        else
        {
            isClickRestore = false;
        }

        // The callback reports success and the points given by this purchase, 0 during a restore.
        PurchaseCallBack purchaseCallback = new PurchaseCallBack();
        purchaseCallback.success = true;
        purchaseCallback.vipPoint = vipPointTake;
        // The flags are tested in order, so the starter pack popup wins if several are set. The
        // open popup is hidden first and the VIP dialog is shown from its hide callback; with none
        // open the dialog is shown at once.
        if (ItemManager.isStarterPackShow)
        {
            SingletonPopup<UIRecommendStartpack>.Instance.Hide(() =>
            {
                SingletonPopup<DialogConfirm>.Instance.Show(
                    TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.title_you_got_vip,
                        vipPointTake));
            });
        }
        else if (ItemManager.isSaleInappShow)
        {
            SingletonPopup<DialogSaleItem>.Instance.Hide(() =>
            {
                SingletonPopup<DialogConfirm>.Instance.Show(
                    TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.title_you_got_vip,
                        vipPointTake));
            });
        }
        else if (ItemManager.isSubcriptionShow)
        {
            SingletonPopup<UiSubscription>.Instance.Hide(() =>
            {
                SingletonPopup<DialogConfirm>.Instance.Show(
                    TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.title_you_got_vip,
                        vipPointTake));
            });
        }
        else if (ItemManager.isBestSaleShow)
        {
            SingletonPopup<UIBestSale>.Instance.Hide(() =>
            {
                SingletonPopup<DialogConfirm>.Instance.Show(
                    TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.title_you_got_vip,
                        vipPointTake));
            });
        }
        else
        {
            SingletonPopup<DialogConfirm>.Instance.Show(
                TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.title_you_got_vip,
                    vipPointTake));
        }

        // The callback runs right after the popups are requested, before any hide animation
        // finishes.
        inAppCallback(purchaseCallback);
    }

    /// <summary>
    /// Called by Unity IAP for each completed or restored transaction. It validates the receipt
    /// locally, and only a valid receipt grants goods from the stored coin and status, adds VIP
    /// points and tracks revenue. It returns Complete on every path, valid or not, so the store
    /// treats the transaction as finished and does not deliver it again.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs purchase)
    {
        bool validPurchase = true;

        // Checks receipt signatures with the embedded store key data and the app's bundle
        // identifier.
        var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(),
            Application.identifier);

        try
        {
            // Validate throws IAPSecurityException for a receipt that fails signature or format
            // checks, which the catch below turns into an invalid purchase.
            IPurchaseReceipt[] result = validator.Validate(purchase.purchasedProduct.receipt);

            BPDebug.LogMessage("Receipt is valid. Contents:");
            bool matchesProduct = false;
            foreach (var productReceipt in result)
            {
                BPDebug.LogMessage(productReceipt.productID);
                BPDebug.LogMessage(productReceipt.purchaseDate.ToString());
                BPDebug.LogMessage(productReceipt.transactionID);
                // A receipt can hold several entries; the purchase counts only if one entry's
                // product ID equals the store-specific ID of the purchased product. An empty
                // result leaves matchesProduct false.
                if (string.Equals(productReceipt.productID, purchase.purchasedProduct.definition.storeSpecificId,
                    StringComparison.Ordinal))
                {
                    matchesProduct = true;
                }
            }

            if (!matchesProduct)
            {
                BPDebug.LogMessage("Receipt does not match purchased product, not unlocking content");
                validPurchase = false;
            }
        }
        catch (IAPSecurityException)
        {
            // The exception is not rethrown, so ProcessPurchase still returns Complete for an
            // invalid receipt.
            BPDebug.LogMessage("Invalid receipt, not unlocking content");
            validPurchase = false;
        }

        if (validPurchase)
        {
            BPDebug.LogMessage("purchaseSucceededEvent:" + purchase);
            Singleton<AnalysticManager>.Instance.IAP(purchase.purchasedProduct.definition.id);
            DailyQuestManager.UpdateData(1, TypeDailyQuest.PVP, 20);
            // Grants goods from the coin and iapStatus left by the latest PurchaseProduct call,
            // not from the purchased product ID. For a restored transaction these are whatever the
            // last purchase left.
            AddItem(coin);

            // Without a callback, as when no PurchaseProduct call happened in this session, goods
            // are granted but purchase counting, VIP points, popups and revenue tracking are all
            // skipped.
            if (inAppCallback != null)
            {
                // Same counting rule as TestPurchaseSuccess: with no VIP level the count is set to
                // 1 and the first purchase is reported; otherwise a non-zero count is incremented,
                // for example 2 becomes 3, and reported with its new value.
                var vip = PlayerPrefs.GetInt("Vip", 0);
                if (vip == 0)
                {
                    Singleton<AnalysticManager>.Instance.IapTimes(purchase.purchasedProduct.definition.id, 1);
                    PlayerPrefs.SetInt("TimesPurchase", 1);
                    Singleton<AnalysticManager>.Instance.FirstIap(purchase.purchasedProduct.definition.id);
                    // The day-one event is logged only when dayReturn is at most 1 and the
                    // "Pass3Days" pref is still 0.
                    if (HomeController.dayReturn <= 1 && PlayerPrefs.GetInt("Pass3Days", 0) == 0)
                    {
                        Firebase.Analytics.FirebaseAnalytics.LogEvent("Day1InAppGame", "SKU", purchase.purchasedProduct.definition.id);
                    }
                }
                else if (PlayerPrefs.GetInt("TimesPurchase", 0) != 0)
                {
                    var times = PlayerPrefs.GetInt("TimesPurchase", 0);
                    times++;
                    Singleton<AnalysticManager>.Instance.IapTimes(purchase.purchasedProduct.definition.id, times);
                    PlayerPrefs.SetInt("TimesPurchase", times);
                }

                // VIP points come from the position of the product ID in skuListAndroid looked up
                // in valueVip; a restored transaction skips this and clears isClickRestore.
                int vipPointTake = 0;
                if (!isClickRestore)
                {
                    var vipPoint = PlayerPrefs.GetInt("PointVip", 0);
                    for (int i = 0; i < skuListAndroid.Count; i++)
                    {
                        if (skuListAndroid[i] == purchase.purchasedProduct.definition.id)
                        {
                            vipPoint += valueVip[i];
                            vipPointTake = valueVip[i];
                        }
                    }

                    PlayerPrefs.SetInt("PointVip", vipPoint);
                    // Example: an old total of 45 plus 10 points gives 55, which is below 100 at
                    // index 6, so SetVip(6, 12); 50 would not pass 50 at index 5 and also gives
                    // level 6.
                    for (int i = 0; i < _pointVipMax.Length; i++)
                    {
                        if (vipPoint < _pointVipMax[i])
                        {
                            Singleton<ItemManager>.Instance.SetVip(i, _pointVipMax.Length);
                            break;
                        }

                        if (i == _pointVipMax.Length - 1)
                        {
                            Singleton<ItemManager>.Instance.SetVip(_pointVipMax.Length, _pointVipMax.Length);
                        }
                    }

                    var vipUp = PlayerPrefs.GetInt("Vip", 0);
                    if (vipUp != vip)
                    {
                        Firebase.Analytics.FirebaseAnalytics.LogEvent("VIP-" + vipUp, string.Empty, 1);
                    }
                }
                else
                {
                    isClickRestore = false;
                }

                PurchaseCallBack purchaseCallback = new PurchaseCallBack();
                purchaseCallback.success = true;
                purchaseCallback.vipPoint = vipPointTake;

                // Same popup order as in TestPurchaseSuccess: starter pack, sale, subscription,
                // best sale, then a plain dialog.
                if (ItemManager.isStarterPackShow)
                {
                    SingletonPopup<UIRecommendStartpack>.Instance.Hide(() =>
                    {
                        SingletonPopup<DialogConfirm>.Instance.Show(
                            TSingleton<LocalizationManager>.Instance.GetLocalizedValue(
                                LocalizationKey.title_you_got_vip, vipPointTake));
                    });
                }
                else if (ItemManager.isSaleInappShow)
                {
                    SingletonPopup<DialogSaleItem>.Instance.Hide(() =>
                    {
                        SingletonPopup<DialogConfirm>.Instance.Show(
                            TSingleton<LocalizationManager>.Instance.GetLocalizedValue(
                                LocalizationKey.title_you_got_vip, vipPointTake));
                    });
                }
                else if (ItemManager.isSubcriptionShow)
                {
                    SingletonPopup<UiSubscription>.Instance.Hide(() =>
                    {
                        SingletonPopup<DialogConfirm>.Instance.Show(
                            TSingleton<LocalizationManager>.Instance.GetLocalizedValue(
                                LocalizationKey.title_you_got_vip, vipPointTake));
                    });
                }
                else if (ItemManager.isBestSaleShow)
                {
                    SingletonPopup<UIBestSale>.Instance.Hide(() =>
                    {
                        SingletonPopup<DialogConfirm>.Instance.Show(
                            TSingleton<LocalizationManager>.Instance.GetLocalizedValue(
                                LocalizationKey.title_you_got_vip, vipPointTake));
                    });
                }
                else
                {
                    SingletonPopup<DialogConfirm>.Instance.Show(
                        TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.title_you_got_vip,
                            vipPointTake));
                }

                inAppCallback(purchaseCallback);
                
                // Revenue tracking is in its own try, so a failure in metadata, AppsFlyer,
                // Firebase or FBManager is only logged; goods were already granted and the method
                // still returns Complete.
                try
                        {
                            var productId = purchase.purchasedProduct.definition.id; //SKU

                            var cost = purchase.purchasedProduct.metadata.localizedPrice; //Cost တန်ဖိုး
                            var isoCurrencyCode = purchase.purchasedProduct.metadata.isoCurrencyCode; // Currency Code
                            var localizedDescription = purchase.purchasedProduct.metadata.localizedDescription;
                            
                            // localizedPrice is a decimal in the store's currency; it is cast to
                            // float for FBManager below.
                            TrackAppflyerPurchase(productId, cost, isoCurrencyCode);
                            Firebase.Analytics.FirebaseAnalytics.LogEvent("Inapp", productId, 1);

                            BPDebug.LogMessage("Price" + cost + " Currentcy Code" + isoCurrencyCode);
                            FBManager.Instance.PushPurchaseEventFB((float)cost, isoCurrencyCode, productId
                                , localizedDescription);
                        }
                        catch (Exception e)
                        {
                            BPDebug.LogMessage(e.ToString()); //Couldn't track revenue
                        }
            }
        }
        // Complete is returned for valid and invalid receipts alike, so nothing is left pending
        // for redelivery.
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// Returns true when the product's receipt validates and one of its entries carries the
    /// product's store-specific ID. It returns false for no matching entry, an empty result, or an
    /// IAPSecurityException. RestorePurchases uses it to decide which products count as owned.
    /// </summary>
    private bool IsReceiptValid(Product product)
    {
        var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(),
            Application.identifier);
        try
        {
            IPurchaseReceipt[] result = validator.Validate(product.receipt);
            foreach (var productReceipt in result)
            {
                if (string.Equals(productReceipt.productID, product.definition.storeSpecificId,
                    StringComparison.Ordinal))
                {
                    return true;
                }
            }
        }
        catch (IAPSecurityException)
        {
            BPDebug.LogMessage("Invalid receipt, not unlocking content");
        }

        return false;
    }

    /// <summary>
    /// Sends an "af_purchase" event to AppsFlyer with the revenue as text, the product ID, the
    /// currency and a fixed quantity of "1". Each key is added once to a new dictionary, so Add
    /// cannot hit a duplicate.
    /// </summary>
    public void TrackAppflyerPurchase(string purchaseId, decimal cost, string currency)
    {
        Dictionary<string, string> appsflyerEventValues = new Dictionary<string, string>();
        appsflyerEventValues.Add("af_revenue", cost.ToString());
        appsflyerEventValues.Add("af_content_id", purchaseId);
        appsflyerEventValues.Add("af_currency", currency);
        appsflyerEventValues.Add("af_quantity", "1");

        AppsFlyer.trackRichEvent("af_purchase", appsflyerEventValues);
    }

    /// <summary>
    /// Returns the store's formatted price string for the SKU, or null when the store is not
    /// initialized or the SKU is unknown, so callers must handle null.
    /// </summary>
    public string GetPrice(string sku)
    {
        if (m_StoreController == null)
        {
            return null;
        }

        Product product = m_StoreController.products.WithID(sku);

        if (product != null)
        {
            var price = product.metadata.localizedPriceString;
            return price;
        }

        return null;
    }

    /// <summary>
    /// Returns the numeric local price as a float, or 0 when the store is not initialized or the
    /// SKU is unknown, so 0 cannot be told apart from a missing product.
    /// </summary>
    public float GetPriceValue(string sku)
    {
        if (m_StoreController == null)
        {
            return 0;
        }

        Product product = m_StoreController.products.WithID(sku);

        if (product != null)
        {
            var price = product.metadata.localizedPrice;
            return (float)price;
        }

        return 0;
    }

    /// <summary>
    /// Returns the store description for the SKU, falling back to the literal "UnKnow" when the
    /// store is not initialized or the SKU is unknown.
    /// </summary>
    public string GetDescription(string sku)
    {
        if (m_StoreController == null)
        {
            return "UnKnow";
        }

        Product product = m_StoreController.products.WithID(sku);

        if (product != null)
        {
            BPDebug.LogMessage("CurrentCode........." + product.metadata.isoCurrencyCode);
            return product.metadata.localizedDescription;
        }

        BPDebug.LogMessage("Product NUll null.........");
        return "UnKnow";
    }

    /// <summary>
    /// Returns the ISO currency code for the SKU, falling back to "USD" when the store is not
    /// initialized or the SKU is unknown, so a missing product looks like a dollar price.
    /// </summary>
    public string GetCurrencyCode(string sku)
    {
        if (m_StoreController == null)
        {
            return "USD";
        }

        Product product = m_StoreController.products.WithID(sku);

        if (product != null)
        {
            BPDebug.LogMessage("CurrentCode........." + product.metadata.isoCurrencyCode);
            return product.metadata.isoCurrencyCode;
        }

        BPDebug.LogMessage("Product NUll null.........");
        return "USD";
    }

    /// <summary>
    /// Called by Unity IAP when a purchase fails or is cancelled. It logs the reason and, if a
    /// callback is set, reports success false; vipPoint keeps its default value.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        BPDebug.LogMessage(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
            product.definition.storeSpecificId, failureReason));

        if (this.inAppCallback != null)
        {
            PurchaseCallBack callBack = new PurchaseCallBack();
            callBack.success = false;
            this.inAppCallback(callBack);
        }
    }

    /// <summary>
    /// Grants the goods for a validated purchase. iapStatus picks a switch and coin selects the
    /// package inside it, except under BuyItem's default case, where coin is a gold amount, and
    /// UnLock and Subscription, where coin is a ship type or subscription state. Each reward popup
    /// call pairs cardIds with values index by index. A code with no case grants nothing.
    /// </summary>
    private void AddItem(int coin)
    {
        // BuyItem codes 0 to 16, 50 to 54 and 101 to 112 are fixed packages; any other value is
        // treated as a gold amount in the default case.
        if (this.iapStatus == IapStatus.BuyItem)
        {
            switch (coin)
            {
                // Unlocks ship types 4 to 7. The values array is new int[4], all zeros, so the
                // popup shows the four cards with value 0.
                case 0: //mua thuong tien
                    PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(4), 1);
                    PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(5), 1);
                    PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(6), 1);
                    PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(7), 1);
                    // cardIds[i] is shown with values[i], so both arrays must have the same length
                    // and order.
                    int[] cardIds = new int[4] {17, 18, 19, 20};
                    int[] values = new int[4];
                    UIRewardAll.instance.ShowItem(cardIds, values);
                    break;
                // Each counter is raised by 10 and then saved through its Update call; the false
                // argument is passed as given.
                case 1: //mua thuong kc
                    ItemManager.numPower += 10;
                    Singleton<ItemManager>.Instance.UpdateNumPower(false);
                    ItemManager.numSuper += 10;
                    Singleton<ItemManager>.Instance.UpdateNumSuper(false);
                    ItemManager.numLife += 10;
                    Singleton<ItemManager>.Instance.UpdateNumLife(false);
                    ItemManager.numBoom += 10;
                    Singleton<ItemManager>.Instance.UpdateNumBoom(false);
                    ItemManager.numShield += 10;
                    Singleton<ItemManager>.Instance.UpdateNumShield(false);
                    int[] cardIds1 = new int[5] {3, 4, 6, 7, 5};
                    int[] values1 = new int[5] {10, 10, 10, 10, 10};
                    UIRewardAll.instance.ShowItem(cardIds1, values1);
                    break;
                case 2: //mua thuong item
                    PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(7), 1);
                    ItemManager.numBoom += 10;
                    Singleton<ItemManager>.Instance.UpdateNumBoom(false);
                    ItemManager.numShield += 10;
                    Singleton<ItemManager>.Instance.UpdateNumShield(false);
                    // Gold is added through GoldInapp with the IAP source; the popup shows 100000
                    // in the fourth slot to match.
                    Singleton<GoldInapp>.Instance.UpdateGold(100000, CollectGold.IAP);
                    int[] cardIds2 = new int[4] {20, 7, 5, 1};
                    int[] values2 = new int[4] {0, 10, 10, 100000};
                    UIRewardAll.instance.ShowItem(cardIds2, values2);
                    break;
                case 3: //mua vua 1
                    ItemManager.numPower += 5;
                    Singleton<ItemManager>.Instance.UpdateNumPower(false);
                    ItemManager.numSuper += 5;
                    Singleton<ItemManager>.Instance.UpdateNumSuper(false);
                    ItemManager.numLife += 5;
                    Singleton<ItemManager>.Instance.UpdateNumLife(false);
                    Singleton<GoldInapp>.Instance.UpdateGold(10000, CollectGold.IAP);
                    int[] cardIds3 = new int[4] {3, 4, 6, 1};
                    int[] values3 = new int[4] {5, 5, 5, 10000};
                    UIRewardAll.instance.ShowItem(cardIds3, values3);
                    break;
                case 4: //mua package tau san binh
                    // Adds 10 miniship tickets and a campaign daily-quest update, and refreshes
                    // the miniship screen only when it exists, since UIMiniShip.instance can be
                    // null.
                    Singleton<ItemManager>.Instance.SetTicketMiniship(10);
                    DailyQuestManager.UpdateData(1, TypeDailyQuest.CAMPAIN, 5);
                    if (UIMiniShip.instance != null)
                    {
                        UIMiniShip.instance.SetInfo();
                    }

                    int[] cardIds4 = new int[1] {34};
                    int[] values4 = new int[1] {10};
                    UIRewardAll.instance.ShowItem(cardIds4, values4);
                    Singleton<AnalysticManager>.Instance.CollectTicket(10, CollectTicket.Inapp.ToString());
                    break;
                case 5: //mua tau code s4
                    PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(4), 1);

                    int[] cardIds5 = new int[1] {17};
                    int[] values5 = new int[1] {0};
                    UIRewardAll.instance.ShowItem(cardIds5, values5);
                    break;
                case 6: //mua tau code c5
                    PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(5), 1);

                    int[] cardIds6 = new int[1] {18};
                    int[] values6 = new int[1] {0};
                    UIRewardAll.instance.ShowItem(cardIds6, values6);
                    break;
                case 7: //mua tau code cs5
                    PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(6), 1);

                    int[] cardIds7 = new int[1] {19};
                    int[] values7 = new int[1] {0};
                    UIRewardAll.instance.ShowItem(cardIds7, values7);
                    break;
                case 8: //mua tau code b7
                    PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(7), 1);

                    int[] cardIds8 = new int[1] {20};
                    int[] values8 = new int[1] {0};
                    UIRewardAll.instance.ShowItem(cardIds8, values8);
                    break;
                case 9: //mua rp
                    // Grants 15 chests of each kind, matching the 15 and 15 shown in the popup.
                    Singleton<ItemManager>.Instance.AddNormalChest(15, CollectChest.IAP);
                    Singleton<ItemManager>.Instance.AddEpicChest(15, CollectChest.IAP);

                    int[] cardIds9 = new int[2] {24, 25};
                    int[] values9 = new int[2] {15, 15};
                    UIRewardAll.instance.ShowItem(cardIds9, values9);
                    break;
                case 10: //mua pve
                    // Only sets "x2Gold"; no reward popup is shown. SELEC_MAHCINE code 10 does
                    // something else: it turns on the six double-gold flags.
                    PlayerPrefs.SetInt("x2Gold", 1);
                    break;
                case 11: //mua thuong goldcrystal
                    // The popup slots follow the grants: 10000 gold, 100 crystals, then 10 and 10
                    // for the other two counters.
                    Singleton<GoldInapp>.Instance.UpdateGold(10000, CollectGold.IAP);
                    Singleton<GoldInapp>.Instance.UpdateCrystal(100, CollectCrystal.IAP);
                    ItemManager.numBoom += 10;
                    Singleton<ItemManager>.Instance.UpdateNumBoom(false);
                    ItemManager.numShield += 10;
                    Singleton<ItemManager>.Instance.UpdateNumShield(false);
                    int[] cardIds11 = new int[4] {1, 2, 33, 5};
                    int[] values11 = new int[4] {10000, 100, 10, 10};
                    UIRewardAll.instance.ShowItem(cardIds11, values11);
                    break;
                case 12:
                    break;
                case 13:
                    break;
                case 14: //mua thuong 2 tau ws7 cws7
                    // Under BuyItem this package gives 200000 gold; the same code under
                    // SELEC_MAHCINE gives 100000.
                    Singleton<GoldInapp>.Instance.UpdateGold(200000, CollectGold.IAP);
                    PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(8), 1);
                    PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(9), 1);
                    int[] cardIds14 = new int[3] {1, 21, 22};
                    int[] values14 = new int[3] {200000, 0, 0};
                    UIRewardAll.instance.ShowItem(cardIds14, values14);
                    break;
                case 15: //goi ki nang
                    // Under BuyItem this gives 200000 gold and 400 crystals; SELEC_MAHCINE code 15
                    // gives 250000 and 500 and also unlocks ship type 9.
                    Singleton<GoldInapp>.Instance.UpdateGold(200000, CollectGold.IAP);
                    Singleton<GoldInapp>.Instance.UpdateCrystal(400, CollectCrystal.IAP);
                    ItemManager.numLife += 50;
                    Singleton<ItemManager>.Instance.UpdateNumLife(false);
                    int[] cardIds15 = new int[3] {1, 2, 6};
                    int[] values15 = new int[3] {200000, 400, 50};
                    UIRewardAll.instance.ShowItem(cardIds15, values15);
                    break;
                case 16:
                    break;
                case 50: //mua event coin
                    // Codes 50 to 54 add 200, 1000, 2000, 5000 and 12000 event coins, each shown
                    // with card 26 and the same amount.
                    Singleton<Manager>.Instance.UpdateEventCoin(200);

                    int[] cardIds50 = new int[1] {26};
                    int[] values50 = new int[1] {200};
                    UIRewardAll.instance.ShowItem(cardIds50, values50);
                    break;
                case 51: //mua event coin
                    Singleton<Manager>.Instance.UpdateEventCoin(1000);

                    int[] cardIds51 = new int[1] {26};
                    int[] values51 = new int[1] {1000};
                    UIRewardAll.instance.ShowItem(cardIds51, values51);
                    break;
                case 52: //mua event coin
                    Singleton<Manager>.Instance.UpdateEventCoin(2000);

                    int[] cardIds52 = new int[1] {26};
                    int[] values52 = new int[1] {2000};
                    UIRewardAll.instance.ShowItem(cardIds52, values52);
                    break;
                case 53: //mua event coin
                    Singleton<Manager>.Instance.UpdateEventCoin(5000);

                    int[] cardIds53 = new int[1] {26};
                    int[] values53 = new int[1] {5000};
                    UIRewardAll.instance.ShowItem(cardIds53, values53);
                    break;
                case 54: //mua event coin
                    Singleton<Manager>.Instance.UpdateEventCoin(12000);

                    int[] cardIds54 = new int[1] {26};
                    int[] values54 = new int[1] {12000};
                    UIRewardAll.instance.ShowItem(cardIds54, values54);
                    break;
                //VIP BIES
                case 101: //sp
                    // Codes 101 to 105 each add 10 to a single counter and show one card with
                    // value 10.
                    ItemManager.numPower += 10;
                    Singleton<ItemManager>.Instance.UpdateNumPower(false);
                    int[] cardIds101 = new int[1] {3};
                    int[] values101 = new int[1] {10};
                    UIRewardAll.instance.ShowItem(cardIds101, values101);
                    break;
                case 102: //su
                    ItemManager.numSuper += 10;
                    Singleton<ItemManager>.Instance.UpdateNumSuper(false);
                    int[] cardIds102 = new int[1] {4};
                    int[] values102 = new int[1] {10};
                    UIRewardAll.instance.ShowItem(cardIds102, values102);
                    break;
                case 103: //li
                    ItemManager.numLife += 10;
                    Singleton<ItemManager>.Instance.UpdateNumLife(false);
                    int[] cardIds103 = new int[1] {6};
                    int[] values103 = new int[1] {10};
                    UIRewardAll.instance.ShowItem(cardIds103, values103);
                    break;
                case 104: //b
                    ItemManager.numBoom += 10;
                    Singleton<ItemManager>.Instance.UpdateNumBoom(false);
                    int[] cardIds104 = new int[1] {7};
                    int[] values104 = new int[1] {10};
                    UIRewardAll.instance.ShowItem(cardIds104, values104);
                    break;
                case 105: //sh
                    ItemManager.numShield += 10;
                    Singleton<ItemManager>.Instance.UpdateNumShield(false);
                    int[] cardIds105 = new int[1] {5};
                    int[] values105 = new int[1] {10};
                    UIRewardAll.instance.ShowItem(cardIds105, values105);
                    break;
                case 106: //remove ads
                    // Sets the "RemoveAdsNew" flag, the same key RestorePurchases sets for SKU
                    // position 7, and also grants 2000 gold.
                    PlayerPrefs.SetInt("RemoveAdsNew", 1);
                    Singleton<GoldInapp>.Instance.UpdateGold(2000, CollectGold.IAP);
                    int[] cardIds106 = new int[1] {1};
                    int[] values106 = new int[1] {2000};
                    UIRewardAll.instance.ShowItem(cardIds106, values106);
                    break;
                case 107: //cw6
                    // Codes 107 to 112 grant crystals and double them when "x2Crystal" is 1; that
                    // flag is set by SELEC_MAHCINE code 12 and is not cleared here. Example: code
                    // 107 with the flag gives 800 crystals and shows 400 * 2 = 800; without it,
                    // 400 and 400.
                    int temp107 = 1;
                    if (PlayerPrefs.GetInt("x2Crystal", 0) == 1)
                    {
                        Singleton<GoldInapp>.Instance.UpdateCrystal(800, CollectCrystal.IAP);
                        Singleton<AnalysticManager>.Instance.IapX2Crystal("crystal6");
                        temp107 = 2;
                    }
                    else
                    {
                        Singleton<GoldInapp>.Instance.UpdateCrystal(400, CollectCrystal.IAP);
                    }

                    // The shown amount is derived from the base 400 and the multiplier, so it must
                    // change together with the two grant amounts above.
                    UIRewardAll.instance.ShowCrystal(400 * temp107, false);
                    break;

                case 108: //cw5
                    int temp108 = 1;
                    if (PlayerPrefs.GetInt("x2Crystal", 0) == 1)
                    {
                        Singleton<GoldInapp>.Instance.UpdateCrystal(240, CollectCrystal.IAP);
                        Singleton<AnalysticManager>.Instance.IapX2Crystal("crystal5");
                        temp108 = 2;
                    }
                    else
                    {
                        Singleton<GoldInapp>.Instance.UpdateCrystal(120, CollectCrystal.IAP);
                    }

                    UIRewardAll.instance.ShowCrystal(120 * temp108, false);
                    break;

                case 109: //cw4
                    int temp109 = 1;
                    if (PlayerPrefs.GetInt("x2Crystal", 0) == 1)
                    {
                        Singleton<GoldInapp>.Instance.UpdateCrystal(100, CollectCrystal.IAP);
                        Singleton<AnalysticManager>.Instance.IapX2Crystal("crystal4");
                        temp109 = 2;
                    }
                    else
                    {
                        Singleton<GoldInapp>.Instance.UpdateCrystal(50, CollectCrystal.IAP);
                    }

                    UIRewardAll.instance.ShowCrystal(50 * temp109, false);
                    break;

                case 110: //cw3
                    int temp110 = 1;
                    if (PlayerPrefs.GetInt("x2Crystal", 0) == 1)
                    {
                        Singleton<GoldInapp>.Instance.UpdateCrystal(40, CollectCrystal.IAP);
                        temp110 = 2;
                        Singleton<AnalysticManager>.Instance.IapX2Crystal("crystal3");
                    }
                    else
                    {
                        Singleton<GoldInapp>.Instance.UpdateCrystal(20, CollectCrystal.IAP);
                    }

                    UIRewardAll.instance.ShowCrystal(20 * temp110, false);
                    break;

                case 111: //cw2
                    int temp111 = 1;
                    if (PlayerPrefs.GetInt("x2Crystal", 0) == 1)
                    {
                        Singleton<GoldInapp>.Instance.UpdateCrystal(20, CollectCrystal.IAP);
                        Singleton<AnalysticManager>.Instance.IapX2Crystal("crystal2");
                        temp111 = 2;
                    }
                    else
                    {
                        Singleton<GoldInapp>.Instance.UpdateCrystal(10, CollectCrystal.IAP);
                    }

                    UIRewardAll.instance.ShowCrystal(10 * temp111, false);
                    break;

                case 112: //cw1
                    int temp112 = 1;
                    if (PlayerPrefs.GetInt("x2Crystal", 0) == 1)
                    {
                        Singleton<GoldInapp>.Instance.UpdateCrystal(4, CollectCrystal.IAP);
                        Singleton<AnalysticManager>.Instance.IapX2Crystal("crystal1");
                        temp112 = 2;
                    }
                    else
                    {
                        Singleton<GoldInapp>.Instance.UpdateCrystal(2, CollectCrystal.IAP);
                    }

                    UIRewardAll.instance.ShowCrystal(2 * temp112, false);
                    break;
                default:
                    // Double gold applies only to the six exact amounts 2000, 7000, 13000, 30000,
                    // 70000 and 200000, each with its own "x2Inapp" flag, which is cleared after
                    // one use. Example: coin 7000 with "x2Inapp2" at 1 gives 14000 gold and resets
                    // the flag, so the next 7000 purchase gives 7000.
                    if (coin == 2000 && PlayerPrefs.GetInt("x2Inapp1", 0) == 1)
                    {
                        Singleton<AnalysticManager>.Instance.IapX2Gold("item099");
                        Singleton<GoldInapp>.Instance.UpdateGold(coin * 2, CollectGold.IAP);
                        PlayerPrefs.SetInt("x2Inapp1", 0);
                        UIRewardAll.instance.ShowGold(4000, false);
                    }
                    else if (coin == 7000 && PlayerPrefs.GetInt("x2Inapp2", 0) == 1)
                    {
                        Singleton<AnalysticManager>.Instance.IapX2Gold("item299");
                        Singleton<GoldInapp>.Instance.UpdateGold(coin * 2, CollectGold.IAP);
                        PlayerPrefs.SetInt("x2Inapp2", 0);
                        UIRewardAll.instance.ShowGold(14000, false);
                    }
                    else if (coin == 13000 && PlayerPrefs.GetInt("x2Inapp3", 0) == 1)
                    {
                        Singleton<AnalysticManager>.Instance.IapX2Gold("item499");
                        Singleton<GoldInapp>.Instance.UpdateGold(coin * 2, CollectGold.IAP);
                        PlayerPrefs.SetInt("x2Inapp3", 0);
                        UIRewardAll.instance.ShowGold(26000, false);
                    }
                    else if (coin == 30000 && PlayerPrefs.GetInt("x2Inapp4", 0) == 1)
                    {
                        Singleton<AnalysticManager>.Instance.IapX2Gold("item999");
                        Singleton<GoldInapp>.Instance.UpdateGold(coin * 2, CollectGold.IAP);
                        PlayerPrefs.SetInt("x2Inapp4", 0);
                        UIRewardAll.instance.ShowGold(60000, false);
                    }
                    else if (coin == 70000 && PlayerPrefs.GetInt("x2Inapp5", 0) == 1)
                    {
                        Singleton<AnalysticManager>.Instance.IapX2Gold("item1999");
                        Singleton<GoldInapp>.Instance.UpdateGold(coin * 2, CollectGold.IAP);
                        PlayerPrefs.SetInt("x2Inapp5", 0);
                        UIRewardAll.instance.ShowGold(140000, false);
                    }
                    else if (coin == 200000 && PlayerPrefs.GetInt("x2Inapp6", 0) == 1)
                    {
                        Singleton<AnalysticManager>.Instance.IapX2Gold("item4999");
                        Singleton<GoldInapp>.Instance.UpdateGold(coin * 2, CollectGold.IAP);
                        PlayerPrefs.SetInt("x2Inapp6", 0);
                        UIRewardAll.instance.ShowGold(400000, false);
                    }
                    else
                    {
                        // Any other amount, or a doubled amount whose flag is 0, is added and
                        // shown unchanged.
                        Singleton<GoldInapp>.Instance.UpdateGold(coin, CollectGold.IAP);
                        UIRewardAll.instance.ShowGold(coin, false);
                    }

                    break;
            }
        }
        else if (this.iapStatus == IapStatus.SELEC_MAHCINE)
        {
            // Codes 0 to 9 and 11 match BuyItem; codes 10, 12, 13, 14, 15 and 16 differ. A code
            // without a case, such as 50, grants nothing here.
            switch (coin)
            {
                case 0: //mua thuong tien
                    PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(4), 1);
                    PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(5), 1);
                    PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(6), 1);
                    PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(7), 1);
                    int[] cardIds = new int[4] {17, 18, 19, 20};
                    int[] values = new int[4];
                    UIRewardAll.instance.ShowItem(cardIds, values);
                    break;
                case 1: //mua thuong kc
                    ItemManager.numPower += 10;
                    Singleton<ItemManager>.Instance.UpdateNumPower(false);
                    ItemManager.numSuper += 10;
                    Singleton<ItemManager>.Instance.UpdateNumSuper(false);
                    ItemManager.numLife += 10;
                    Singleton<ItemManager>.Instance.UpdateNumLife(false);
                    ItemManager.numBoom += 10;
                    Singleton<ItemManager>.Instance.UpdateNumBoom(false);
                    ItemManager.numShield += 10;
                    Singleton<ItemManager>.Instance.UpdateNumShield(false);
                    int[] cardIds1 = new int[5] {3, 4, 6, 7, 5};
                    int[] values1 = new int[5] {10, 10, 10, 10, 10};
                    UIRewardAll.instance.ShowItem(cardIds1, values1);
                    break;
                case 2: //mua thuong item
                    PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(7), 1);
                    ItemManager.numBoom += 10;
                    Singleton<ItemManager>.Instance.UpdateNumBoom(false);
                    ItemManager.numShield += 10;
                    Singleton<ItemManager>.Instance.UpdateNumShield(false);
                    Singleton<GoldInapp>.Instance.UpdateGold(100000, CollectGold.IAP);
                    int[] cardIds2 = new int[4] {20, 7, 5, 1};
                    int[] values2 = new int[4] {0, 10, 10, 100000};
                    UIRewardAll.instance.ShowItem(cardIds2, values2);
                    break;
                case 3: //mua vua 1
                    ItemManager.numPower += 5;
                    Singleton<ItemManager>.Instance.UpdateNumPower(false);
                    ItemManager.numSuper += 5;
                    Singleton<ItemManager>.Instance.UpdateNumSuper(false);
                    ItemManager.numLife += 5;
                    Singleton<ItemManager>.Instance.UpdateNumLife(false);
                    Singleton<GoldInapp>.Instance.UpdateGold(10000, CollectGold.IAP);
                    int[] cardIds3 = new int[4] {3, 4, 6, 1};
                    int[] values3 = new int[4] {5, 5, 5, 10000};
                    UIRewardAll.instance.ShowItem(cardIds3, values3);
                    break;
                case 4: //mua package tau san binh
                    Singleton<ItemManager>.Instance.SetTicketMiniship(10);
                    DailyQuestManager.UpdateData(1, TypeDailyQuest.CAMPAIN, 5);
                    if (UIMiniShip.instance != null)
                    {
                        UIMiniShip.instance.SetInfo();
                    }

                    int[] cardIds4 = new int[1] {34};
                    int[] values4 = new int[1] {10};
                    UIRewardAll.instance.ShowItem(cardIds4, values4);
                    Singleton<AnalysticManager>.Instance.CollectTicket(10, CollectTicket.Inapp.ToString());
                    break;
                case 5: //mua tau code s4
                    PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(4), 1);

                    int[] cardIds5 = new int[1] {17};
                    int[] values5 = new int[1] {0};
                    UIRewardAll.instance.ShowItem(cardIds5, values5);
                    break;
                case 6: //mua tau code c5
                    PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(5), 1);

                    int[] cardIds6 = new int[1] {18};
                    int[] values6 = new int[1] {0};
                    UIRewardAll.instance.ShowItem(cardIds6, values6);
                    break;
                case 7: //mua tau code cs5
                    PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(6), 1);

                    int[] cardIds7 = new int[1] {19};
                    int[] values7 = new int[1] {0};
                    UIRewardAll.instance.ShowItem(cardIds7, values7);
                    break;
                case 8: //mua tau code b7
                    PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(7), 1);

                    int[] cardIds8 = new int[1] {20};
                    int[] values8 = new int[1] {0};
                    UIRewardAll.instance.ShowItem(cardIds8, values8);
                    break;
                case 9: //mua rp
                    Singleton<ItemManager>.Instance.AddNormalChest(15, CollectChest.IAP);
                    Singleton<ItemManager>.Instance.AddEpicChest(15, CollectChest.IAP);

                    int[] cardIds9 = new int[2] {24, 25};
                    int[] values9 = new int[2] {15, 15};
                    UIRewardAll.instance.ShowItem(cardIds9, values9);
                    break;
                case 10: //mua pve
                    // Turns on the six double-gold flags that BuyItem's default case consumes one
                    // at a time, so each of the six gold amounts is doubled once.
                    PlayerPrefs.SetInt("x2Inapp1", 1);
                    PlayerPrefs.SetInt("x2Inapp2", 1);
                    PlayerPrefs.SetInt("x2Inapp3", 1);
                    PlayerPrefs.SetInt("x2Inapp4", 1);
                    PlayerPrefs.SetInt("x2Inapp5", 1);
                    PlayerPrefs.SetInt("x2Inapp6", 1);
                    break;
                case 11: //mua thuong goldcrystal
                    Singleton<GoldInapp>.Instance.UpdateGold(10000, CollectGold.IAP);
                    Singleton<GoldInapp>.Instance.UpdateCrystal(100, CollectCrystal.IAP);
                    ItemManager.numBoom += 10;
                    Singleton<ItemManager>.Instance.UpdateNumBoom(false);
                    ItemManager.numShield += 10;
                    Singleton<ItemManager>.Instance.UpdateNumShield(false);
                    int[] cardIds11 = new int[4] {1, 2, 33, 5};
                    int[] values11 = new int[4] {10000, 100, 10, 10};
                    UIRewardAll.instance.ShowItem(cardIds11, values11);
                    break;
                case 12: //mua crystal event
                    // Turns on crystal doubling for BuyItem codes 107 to 112. It stays on because
                    // those cases never reset it.
                    PlayerPrefs.SetInt("x2Crystal", 1);
                    break;
                case 13: //mua ws7
                    PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(8), 1);
                    int[] cardIds13 = new int[1] {21};
                    int[] values13 = new int[1];
                    UIRewardAll.instance.ShowItem(cardIds13, values13);
                    break;
                case 14: //mua thuong 2 tau ws7 cws7
                    // Same ship unlocks as BuyItem code 14, but with 100000 gold instead of
                    // 200000; the popup value matches 100000.
                    Singleton<GoldInapp>.Instance.UpdateGold(100000, CollectGold.IAP);
                    PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(8), 1);
                    PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(9), 1);
                    int[] cardIds14 = new int[3] {1, 21, 22};
                    int[] values14 = new int[3] {100000, 0, 0};
                    UIRewardAll.instance.ShowItem(cardIds14, values14);
                    break;
                case 15: //goi ki nang
                    // Besides 250000 gold, 500 crystals and 50 of one counter, this also sets the
                    // pref for ship type 9 after the popup call.
                    Singleton<GoldInapp>.Instance.UpdateGold(250000, CollectGold.IAP);
                    Singleton<GoldInapp>.Instance.UpdateCrystal(500, CollectCrystal.IAP);
                    ItemManager.numLife += 50;
                    Singleton<ItemManager>.Instance.UpdateNumLife(false);
                    int[] cardIds15 = new int[3] {1, 2, 6};
                    int[] values15 = new int[3] {250000, 500, 50};
                    UIRewardAll.instance.ShowItem(cardIds15, values15);
                    PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(9), 1);
                    break;
                case 16: //mua f7
                    PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(9), 1);
                    int[] cardIds16 = new int[1] {22};
                    int[] values16 = new int[1];
                    UIRewardAll.instance.ShowItem(cardIds16, values16);
                    break;
            }
        }
        else if (this.iapStatus == IapStatus.StartPack)
        {
            // Starter packs 1 to 6: each sets "StartPack" plus its code to 1, so code 3 writes
            // "StartPack3". Codes outside 1 to 6 grant nothing and leave no flag.
            switch (coin)
            {
                case 1: //gia 0.99
                    ItemManager.numPower += 1;
                    Singleton<ItemManager>.Instance.UpdateNumPower(false);
                    ItemManager.numSuper += 1;
                    Singleton<ItemManager>.Instance.UpdateNumSuper(false);
                    ItemManager.numLife += 1;
                    Singleton<ItemManager>.Instance.UpdateNumLife(false);
                    Singleton<GoldInapp>.Instance.UpdateGold(1000, CollectGold.IAP);
                    Singleton<GoldInapp>.Instance.UpdateCrystal(1, CollectCrystal.IAP);
                    //Da mua
                    PlayerPrefs.SetInt("StartPack" + coin, 1);

                    int[] cardIds = new int[5] {3, 4, 6, 1, 2};
                    int[] values = new int[5] {1, 1, 1, 1000, 1};
                    UIRewardAll.instance.ShowItem(cardIds, values);
                    break;
                case 2: //gia 1.99
                    Singleton<GoldInapp>.Instance.UpdateGold(3000, CollectGold.IAP);
                    Singleton<GoldInapp>.Instance.UpdateCrystal(3, CollectCrystal.IAP);
                    ItemManager.numBoom += 1;
                    Singleton<ItemManager>.Instance.UpdateNumBoom(false);
                    ItemManager.numShield += 1;
                    Singleton<ItemManager>.Instance.UpdateNumShield(false);
                    //Da mua
                    PlayerPrefs.SetInt("StartPack" + coin, 1);

                    int[] cardIds1 = new int[4] {1, 2, 33, 5};
                    int[] values1 = new int[4] {3000, 3, 1, 1};
                    UIRewardAll.instance.ShowItem(cardIds1, values1);
                    break;
                case 3: //gia 2.99
                    Singleton<GoldInapp>.Instance.UpdateGold(5000, CollectGold.IAP);
                    Singleton<GoldInapp>.Instance.UpdateCrystal(5, CollectCrystal.IAP);
                    ItemManager.numPower += 5;
                    Singleton<ItemManager>.Instance.UpdateNumPower(false);
                    ItemManager.numSuper += 5;
                    Singleton<ItemManager>.Instance.UpdateNumSuper(false);
                    //Da mua
                    PlayerPrefs.SetInt("StartPack" + coin, 1);

                    int[] cardIds2 = new int[4] {1, 2, 3, 4};
                    int[] values2 = new int[4] {5000, 5, 5, 5};
                    UIRewardAll.instance.ShowItem(cardIds2, values2);
                    break;
                case 4: //gia 4.99
                    PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(5), 1);
                    // Raises "CardDamage" to 1 only when it is below 1, so a higher stored value
                    // is kept.
                    if (PlayerPrefs.GetInt("CardDamage", 0) < 1)
                    {
                        PlayerPrefs.SetInt("CardDamage", 1);
                    }

                    ItemManager.numLife += 10;
                    Singleton<ItemManager>.Instance.UpdateNumLife(false);
                    //Da mua
                    PlayerPrefs.SetInt("StartPack" + coin, 1);

                    int[] cardIds3 = new int[3] {18, 27, 6};
                    int[] values3 = new int[3] {0, 0, 10};
                    UIRewardAll.instance.ShowItem(cardIds3, values3);
                    break;
                case 5: //gia 9.99.
                    PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(6), 1);
                    // Same rule for "CardPower": set to 1 only when it is below 1.
                    if (PlayerPrefs.GetInt("CardPower", 0) < 1)
                    {
                        PlayerPrefs.SetInt("CardPower", 1);
                    }

                    ItemManager.numLife += 10;
                    Singleton<ItemManager>.Instance.UpdateNumLife(false);
                    //Da mua
                    PlayerPrefs.SetInt("StartPack" + coin, 1);

                    int[] cardIds4 = new int[3] {19, 28, 6};
                    int[] values4 = new int[3] {0, 0, 10};
                    UIRewardAll.instance.ShowItem(cardIds4, values4);
                    break;
                case 6: //gia 9.99.
                    // Grants 15 normal and 8 epic chests plus 50000 gold and 50 crystals; the
                    // popup values follow that order.
                    Singleton<ItemManager>.Instance.AddNormalChest(15, CollectChest.IAP);
                    Singleton<ItemManager>.Instance.AddEpicChest(8, CollectChest.IAP);
                    Singleton<GoldInapp>.Instance.UpdateGold(50000, CollectGold.IAP);
                    Singleton<GoldInapp>.Instance.UpdateCrystal(50, CollectCrystal.IAP);
                    PlayerPrefs.SetInt("StartPack" + coin, 1);

                    int[] cardIds5 = new int[4] {24, 25, 1, 2};
                    int[] values5 = new int[4] {15, 8, 50000, 50};
                    UIRewardAll.instance.ShowItem(cardIds5, values5);
                    break;
            }
        }
        else if (this.iapStatus == IapStatus.Card)
        {
        }
        else if (this.iapStatus == IapStatus.BestSale)
        {
            // Best-sale packages 1 to 6; any other code grants nothing.
            switch (coin)
            {
                case 1: //mua thuong cw6
                    Singleton<GoldInapp>.Instance.UpdateCrystal(400, CollectCrystal.IAP);
                    UIRewardAll.instance.ShowCrystal(400, false);
                    break;
                case 2: //mua thuong cw7
                    PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(9), 1);
                    int[] cardIds2 = new int[1] {22};
                    int[] values2 = new int[1];
                    UIRewardAll.instance.ShowItem(cardIds2, values2);
                    break;
                case 3: //mua thuong rp
                    // Called with only the count; the IAP source argument used elsewhere is not
                    // passed here.
                    Singleton<ItemManager>.Instance.AddEpicChest(20);
                    int[] cardIds3 = new int[1] {25};
                    int[] values3 = new int[1] {20};
                    UIRewardAll.instance.ShowItem(cardIds3, values3);
                    break;
                //mua tang su kien
                case 4:
                    // Adds 12000 to the event-coin pref of the current event, read and written
                    // under the key "coin" plus GAMESTATE.nameEvent. If the name is 12 and the
                    // stored value is 3000, "coin12" becomes 15000.
                    var coinEvent = PlayerPrefs.GetInt("coin" + GAMESTATE.nameEvent, 0) + 12000;
                    PlayerPrefs.SetInt("coin" + GAMESTATE.nameEvent, coinEvent);
                    int[] cardIds4 = new int[1] {26};
                    int[] values4 = new int[1] {12000};
                    UIRewardAll.instance.ShowItem(cardIds4, values4);
                    break;
                case 5: //mua thuong 200k vang
                    Singleton<GoldInapp>.Instance.UpdateGold(200000, CollectGold.IAP);
                    UIRewardAll.instance.ShowGold(200000, false);
                    break;
                case 6:
                    // Same flow as BuyItem code 4 but with 20 tickets, and analytics records the
                    // BestSale source.
                    Singleton<ItemManager>.Instance.SetTicketMiniship(20);
                    DailyQuestManager.UpdateData(1, TypeDailyQuest.CAMPAIN, 5);
                    if (UIMiniShip.instance != null)
                    {
                        UIMiniShip.instance.SetInfo();
                    }

                    int[] cardIds5 = new int[1] {34};
                    int[] values5 = new int[1] {20};
                    UIRewardAll.instance.ShowItem(cardIds5, values5);
                    Singleton<AnalysticManager>.Instance.CollectTicket(20, CollectTicket.BestSale.ToString());
                    break;
            }
        }
        else if (this.iapStatus == IapStatus.UnLock)
        {
            // coin is a ship type here, and the key comes from this class's GetSpaceShipPrefs, not
            // UpgradeWP's. Ship type 9 therefore writes "SpaceShipNew9". The upgrade icon is then
            // told to show its notice and unlock effect.
            PlayerPrefs.SetInt(GetSpaceShipPrefs(coin), 1);
            Singleton<IconPickUpgrade>.Instance.SetNotiSpaceship();
            Singleton<IconPickUpgrade>.Instance.ShowFxUnlock();
        }
        else if (this.iapStatus == IapStatus.Subscription)
        {
            // coin is cast directly to a SubscriptionState, so its value must match one of that
            // enum's members.
            Singleton<SubscriptionManager>.Instance.GetSubscription((SubscriptionState)coin);
        }
    }

    /// <summary>
    /// Builds the PlayerPrefs key for a ship unlock: "SpaceShip" plus the type, so type 4 gives
    /// "SpaceShip4", except type 9, which gives "SpaceShipNew9". Only the UnLock status in AddItem
    /// uses this method.
    /// </summary>
    public static string GetSpaceShipPrefs(int typeSpaceship)
    {
        string prefs = "SpaceShip" + typeSpaceship;

        if (typeSpaceship == 9)
        {
            prefs = "SpaceShipNew" + typeSpaceship;
        }
        return prefs;
    }
}
