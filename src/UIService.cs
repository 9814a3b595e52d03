using ABIPlugins;
using UnityEngine.UI;

/// <summary>
/// The service (invite and support) popup of Home; btnClose hides it.
/// </summary>
public class UIService : SingletonPopup<UIService>
{
    public Button btnClose;

    void Start()
    {
        btnClose.onClick.AddListener(Hide);
    }
}
