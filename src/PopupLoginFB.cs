using ABIPlugins;
using UnityEngine.UI;

/// <summary>
/// Asks for a Facebook log-in before the tournament: btnLogin hides the popup and starts the log-in,
/// btnClose only hides it.
/// </summary>
public class PopupLoginFB : SingletonPopup<PopupLoginFB>
{
    public Button btnLogin;
    public Button btnClose;

    void Start()
    {
        btnLogin.onClick.AddListener(() => Hide(() => SingletonGame<FBManager>.Instance.OnLoginClick()));
        btnClose.onClick.AddListener(Hide);
    }
}
