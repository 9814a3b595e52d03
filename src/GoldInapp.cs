using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The wallet: gold in PlayerPrefs "Gold", crystals in "TotalCrystal". Each change is reported
/// to analytics with its reason and shown on the balance texts the object holds.
/// </summary>
public class GoldInapp : Singleton<GoldInapp>
{
    public Text txtGold;
    public Text txtCrystal;
    public Text txtGoldUp;
    public GameObject objSale;

    int Gold { get { return PlayerPrefs.GetInt("Gold", 0); } }

    int Crystal { get { return PlayerPrefs.GetInt("TotalCrystal", 0); } }

    void OnEnable()
    {
        ShowBalance();
    }

    public bool CheckGold(int amount)
    {
        return Gold >= amount;
    }

    public bool CheckCrystal(int amount)
    {
        return Crystal >= amount;
    }

    public void UpdateGold(int amount, CollectGold reason)
    {
        PlayerPrefs.SetInt("Gold", Gold + amount);
        Singleton<AnalysticManager>.Instance.CollectGold(reason, amount);
        ShowBalance();
    }

    public void UpdateGold(int amount, SpendGold reason)
    {
        PlayerPrefs.SetInt("Gold", Gold + amount);
        Singleton<AnalysticManager>.Instance.SpendGold(reason, -amount);
        ShowBalance();
    }

    public void UpdateCrystal(int amount, CollectCrystal reason)
    {
        PlayerPrefs.SetInt("TotalCrystal", Crystal + amount);
        Singleton<AnalysticManager>.Instance.CollectCrystal(reason, amount);
        ShowBalance();
    }

    public void UpdateCrystal(int amount, SpendCrystal reason)
    {
        PlayerPrefs.SetInt("TotalCrystal", Crystal + amount);
        Singleton<AnalysticManager>.Instance.SpendCrystal(reason, -amount);
        ShowBalance();
    }

    /// <summary>Pays the gold a PvP match earned and shows it rising as "+gold" for a second.</summary>
    public void ShowGoldUp(int gold)
    {
        UpdateGold(gold, CollectGold.PvP);
        if (txtGoldUp == null) return;
        txtGoldUp.text = "+" + gold;
        txtGoldUp.gameObject.SetActive(true);
        CancelInvoke("HideGoldUp");
        Invoke("HideGoldUp", 1f);
    }

    void HideGoldUp()
    {
        txtGoldUp.gameObject.SetActive(false);
    }

    /// <summary>Marks the shop button with the sale sign while a gold or crystal sale runs.</summary>
    public void ActiveSpriteSale()
    {
        if (objSale != null) objSale.SetActive(true);
    }

    void ShowBalance()
    {
        if (txtGold != null) txtGold.text = Gold.ToString();
        if (txtCrystal != null) txtCrystal.text = Crystal.ToString();
    }
}
