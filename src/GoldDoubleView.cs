using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The end screen's double-gold panel: Show opens it, X2Gold also shows the doubled gold that
/// the x2 gold pack paid.
/// </summary>
public class GoldDoubleView : MonoBehaviour
{
    public Text txtGold;

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void X2Gold()
    {
        Show();
        txtGold.text = GameManager.goldMake.ToString();
    }
}
