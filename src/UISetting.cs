using ABIPlugins;
using UnityEngine.UI;

/// <summary>
/// The settings popup of Home; btnClose hides it.
/// </summary>
public class UISetting : SingletonPopup<UISetting>
{
    public Button btnClose;

    void Start()
    {
        btnClose.onClick.AddListener(Hide);
    }
}
