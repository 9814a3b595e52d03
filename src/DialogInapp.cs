using ABIPlugins;
using Localization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The in-app shop, opened on a tab: 0 gold, 1 items, 2 drone tickets, 3 crystal. Each btnBuy
/// entry buys skuBuy with the coin value InAppManager grants for it (IapStatus.BuyItem).
/// </summary>
public class DialogInapp : SingletonPopup<DialogInapp>
{
    static readonly string[] tabNames = { "Gold", "Items", "Drone Tickets", "Crystal" };

    public Text txtTab;
    public Text txtBalance;
    public GameObject[] tabs;
    public Button btnClose;
    public Button[] btnBuy;
    public string[] skuBuy;
    public int[] coinBuy;

    void Start()
    {
        btnClose.onClick.AddListener(Hide);
        for (int i = 0; i < btnBuy.Length; i++)
        {
            int index = i;
            btnBuy[i].onClick.AddListener(() => Purchase(skuBuy[index], coinBuy[index], IapStatus.BuyItem));
        }
    }

    /// <summary>
    /// Opens the shop on a tab; showBalance also shows the gold and crystal the player has.
    /// </summary>
    public void Show(int tab, bool showBalance = false)
    {
        for (int i = 0; i < tabs.Length; i++)
        {
            tabs[i].SetActive(i == tab);
        }
        txtTab.text = tabNames[tab];
        txtBalance.text = showBalance ? "Gold " + PlayerPrefs.GetInt("Gold", 0) + "  Crystal " + PlayerPrefs.GetInt("TotalCrystal", 0) : string.Empty;
        Show();
    }

    /// <summary>
    /// Buys a product through the store; a failed payment is told in a dialog. On success
    /// InAppManager grants the coin value and shows what was received.
    /// </summary>
    public static void Purchase(string sku, int coin, IapStatus status)
    {
        Singleton<InAppManager>.Instance.PurchaseProduct(sku, coin, status, shop =>
        {
            if (!shop.success)
            {
                SingletonPopup<DialogConfirm>.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_payment_fail));
            }
        });
    }
}
