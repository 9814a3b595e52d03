using TordeFen;
using UnityEngine.UI;

/// <summary>
/// The best-sale offer of Home for a pack 1..5 as HomeController picks them (1 crystal, 2 gold,
/// 3 drone tickets, 4 ship 9, 5 epic chests), bought with btnBuy through InAppManager
/// (IapStatus.BestSale, skuPack by pack). While it is open ItemManager.isBestSaleShow is set, so a
/// purchase closes it; once shown it is not offered again on its own.
/// </summary>
public class UIBestSale : SingletonPopup<UIBestSale>
{
    // InAppManager's BestSale coin for each pack: 1 crystal 400, 5 gold 200000, 6 tickets 20,
    // 2 ship 9, 3 epic chests 20.
    static readonly int[] coinPack = { 0, 1, 5, 6, 2, 3 };
    static readonly string[] namePack = { "", "Crystal", "Gold", "Drone Ticket", "Terminator", "Epic Chest" };

    public Text txtPack;
    public Button btnBuy;
    public Button btnClose;
    public string[] skuPack;

    private int pack;

    void Start()
    {
        btnBuy.onClick.AddListener(() => DialogInapp.Purchase(skuPack[pack - 1], coinPack[pack], IapStatus.BestSale));
        btnClose.onClick.AddListener(Hide);
    }

    void OnEnable()
    {
        ItemManager.isBestSaleShow = true;
        ItemManager.isBestSaleShowed = true;
    }

    void OnDisable()
    {
        ItemManager.isBestSaleShow = false;
    }

    public void Show(int pack)
    {
        this.pack = pack;
        txtPack.text = namePack[pack];
        Show();
    }
}
