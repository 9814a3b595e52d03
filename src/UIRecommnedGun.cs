using ABIPlugins;
using UnityEngine.UI;

/// <summary>
/// The ship recommendation of the level screen, pending while ItemManager.shipRecommend is set;
/// closing it clears the recommendation.
/// </summary>
public class UIRecommnedGun : SingletonPopup<UIRecommnedGun>
{
    public Button btnClose;

    void Start()
    {
        btnClose.onClick.AddListener(ClickClose);
    }

    public void ClickClose()
    {
        ItemManager.shipRecommend = 0;
        Hide();
    }
}
