using ABIPlugins;
using UnityEngine.UI;

/// <summary>
/// The settings popup of Home; btnClose hides it. Its two toggles, which the inspector wires to
/// ItemManager.ChangeDrag and ChangePositionDrag, show the saved touch settings when it first opens.
/// </summary>
public class UISetting : SingletonPopup<UISetting>
{
    public Button btnClose;
    public Toggle toggleDrag;
    public Toggle togglePositionDrag;

    void Start()
    {
        btnClose.onClick.AddListener(Hide);
        toggleDrag.SetIsOnWithoutNotify(ItemManager.isDrag);
        togglePositionDrag.SetIsOnWithoutNotify(ItemManager.isBottom);
    }
}
