using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The end screen's ship recommendation: panelRecommend names the ship to try.
/// </summary>
public class UIRecommend : MonoBehaviour
{
    public GameObject panelRecommend;
    public Text txtShip;

    public void ShowRecommend(int ship)
    {
        panelRecommend.SetActive(true);
        txtShip.text = "Ship " + ship;
    }
}
