using AbiClientLib.Data;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Ship picker of the hangar ("Upgrade"): the skin panels, the unlock and upgrade effects (no new
/// upgrade while one plays), the combat power shown, and the ship rent offer (uiRentGun) of
/// rentPack, which Rentmanager takes unless it was rented before.
/// </summary>
public class IconPickUpgrade : Singleton<IconPickUpgrade>
{
    public GameObject skin1, skin2, skin3, skin4, skin5, skin6, skin7, skin8;
    public UIUpgradeShip uiUpgrade;

    public GameObject notiSpaceship;
    public GameObject fxUnlock;
    public GameObject fxUpgrade;
    public float timeFx = 1f;
    public bool isUpgrade;
    public Text txtCP;

    public GameObject uiRentGun;
    public Button btnRent;
    public int timeRent = 86400;
    public Mini_RentPack rentPack;

    void Start()
    {
        ItemManager.isInUpgrade = true;
        btnRent.onClick.AddListener(ClickRent);
        Rentmanager.instance.Handle_MiniRentPack(rentPack);
        uiRentGun.SetActive(GAMESTATE._has_rentpack == 1 || Rentmanager._is_count_time);
        btnRent.gameObject.SetActive(GAMESTATE._has_rentpack == 1);
        UpdateCP();
    }

    void OnDestroy()
    {
        ItemManager.isInUpgrade = false;
    }

    void ClickRent()
    {
        Rentmanager.instance.Action_Rent(timeRent);
        btnRent.gameObject.SetActive(false);
        UpdateCP();
    }

    public void SetNotiSpaceship()
    {
        notiSpaceship.SetActive(true);
    }

    public void ShowFxUnlock()
    {
        fxUnlock.SetActive(true);
        Invoke("EndFxUnlock", timeFx);
    }

    void EndFxUnlock()
    {
        fxUnlock.SetActive(false);
    }

    public void ShowFxUpgrade()
    {
        isUpgrade = true;
        fxUpgrade.SetActive(true);
        Invoke("EndFxUpgrade", timeFx);
    }

    void EndFxUpgrade()
    {
        fxUpgrade.SetActive(false);
        isUpgrade = false;
    }

    public void UpdateCP()
    {
        Singleton<ItemManager>.Instance.UpdateCP();
        txtCP.text = ItemManager.combatPower.ToString();
    }
}
