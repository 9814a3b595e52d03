using ABIPlugins;
using UnityEngine.UI;

/// <summary>
/// The combat-power info panel of the hangar: shows the player's CP; btnClose hides it.
/// </summary>
public class PanelCPInfo : SingletonPopup<PanelCPInfo>
{
    public Text txtCP;
    public Button btnClose;

    void Start()
    {
        btnClose.onClick.AddListener(Hide);
    }

    void OnEnable()
    {
        txtCP.text = ItemManager.combatPower.ToString();
    }
}
