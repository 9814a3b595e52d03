using UnityEngine;

/// <summary>
/// The result panel of the ship-8 wheel: the gift picture listGift[index] with a message, and the
/// win effect only for a gift (Show), not for a miss (ShowFailed). A tap closes it.
/// </summary>
public class GiftSpinController : MonoBehaviour
{
    public GameObject[] listGift;
    public GameObject fxWin;
    public TextMesh txtMessage;

    public void Show(int index, string message)
    {
        SetGift(index, message);
        fxWin.SetActive(true);
    }

    public void ShowFailed(int index, string message)
    {
        SetGift(index, message);
        fxWin.SetActive(false);
    }

    void SetGift(int index, string message)
    {
        for (int i = 0; i < listGift.Length; i++)
        {
            listGift[i].SetActive(i == index);
        }
        txtMessage.text = message;
    }

    void OnMouseUpAsButton()
    {
        gameObject.SetActive(false);
    }
}
