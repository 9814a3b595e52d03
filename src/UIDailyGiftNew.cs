using ABIPlugins;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The daily gift of Home for day 1..28: giftId[day - 1] x giftAmount[day - 1], item ids as
/// UIRewardAll names them. btnClaim grants the gift, hides the popup and shows what was received;
/// the back button waits while it is open. Gold and crystals go straight to their PlayerPrefs
/// balances, as RoomManager pays bets (the wallet has no daily-gift reason).
/// </summary>
public class UIDailyGiftNew : SingletonPopup<UIDailyGiftNew>
{
    public Text txtDay;
    public Text txtGift;
    public Button btnClaim;
    public int[] giftId;
    public int[] giftAmount;

    private int day;

    void Start()
    {
        btnClaim.onClick.AddListener(Claim);
    }

    void OnEnable()
    {
        ItemManager.isShowDailyGift = true;
    }

    void OnDisable()
    {
        ItemManager.isShowDailyGift = false;
    }

    public void Show(int day)
    {
        this.day = day;
        txtDay.text = "Day " + day;
        txtGift.text = UIRewardAll.ItemName(giftId[day - 1]) + " x" + giftAmount[day - 1];
        Show();
    }

    void Claim()
    {
        int id = giftId[day - 1];
        int amount = giftAmount[day - 1];
        Grant(id, amount);
        Singleton<AnalysticManager>.Instance.DailyGift(day);
        Hide(() => UIRewardAll.instance.ShowItem(new[] { id }, new[] { amount }));
    }

    static void Grant(int id, int amount)
    {
        ItemManager items = Singleton<ItemManager>.Instance;
        switch (id)
        {
            case 1:
                PlayerPrefs.SetInt("Gold", PlayerPrefs.GetInt("Gold", 0) + amount);
                break;
            case 2:
                PlayerPrefs.SetInt("TotalCrystal", PlayerPrefs.GetInt("TotalCrystal", 0) + amount);
                break;
            case 3:
                items.UpdateNumPower();
                ItemManager.numPower += amount;
                items.UpdateNumPower(false);
                break;
            case 4:
                items.UpdateNumSuper();
                ItemManager.numSuper += amount;
                items.UpdateNumSuper(false);
                break;
            case 5:
                items.UpdateNumShield();
                ItemManager.numShield += amount;
                items.UpdateNumShield(false);
                break;
            case 6:
                items.UpdateNumLife();
                ItemManager.numLife += amount;
                items.UpdateNumLife(false);
                break;
            case 7:
                items.UpdateNumBoom();
                ItemManager.numBoom += amount;
                items.UpdateNumBoom(false);
                break;
            case 24:
                items.AddNormalChest(amount);
                break;
            case 25:
                items.AddEpicChest(amount);
                break;
            case 34:
                items.SetTicketMiniship(amount);
                break;
        }
    }
}
