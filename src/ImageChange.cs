using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Swaps the sprite of this object's SpriteRenderer (ChangeImage) or Image (ChangeImageUI) for an
/// entry of listSprite.
/// </summary>
public class ImageChange : MonoBehaviour
{
    public Sprite[] listSprite;

    public void ChangeImage(int index)
    {
        GetComponent<SpriteRenderer>().sprite = listSprite[index];
    }

    public void ChangeImageUI(int index, bool nativeSize)
    {
        Image image = GetComponent<Image>();
        image.sprite = listSprite[index];
        if (nativeSize)
        {
            image.SetNativeSize();
        }
    }

    /// <summary>
    /// Sets this object and every ImageChange below it to the same index; includeInactive also
    /// reaches the hidden ones.
    /// </summary>
    public void ChangeAll(int index, bool includeInactive)
    {
        foreach (ImageChange change in GetComponentsInChildren<ImageChange>(includeInactive))
        {
            if (change.GetComponent<Image>() != null)
            {
                change.ChangeImageUI(index, false);
            }
            else
            {
                change.ChangeImage(index);
            }
        }
    }
}
