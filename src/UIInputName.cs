using ABIPlugins;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Name entry for players without a Facebook log-in: btnOk saves a non-empty name as "NameUser"
/// and hides the popup.
/// </summary>
public class UIInputName : SingletonPopup<UIInputName>
{
    public InputField inputName;
    public Button btnOk;

    void Start()
    {
        btnOk.onClick.AddListener(ClickOk);
    }

    void ClickOk()
    {
        string userName = inputName.text.Trim();
        if (userName == string.Empty)
        {
            return;
        }
        PlayerPrefs.SetString("NameUser", userName);
        Hide();
    }
}
