/*
 * Moves the parent object back to the vertical position it had at Start when clicked, with a 0.3
 * second ease. It also plays a click sound if a SoundClick object exists, and each frame shows the
 * ship sprite that space selects.
 */
using UnityEngine;
using DG.Tweening;

public class ButonClose : MonoBehaviour
{

    Vector3 restPosition;
    public TextMesh name, star, Endlesss, Level, limit, power, Combat;
    public int space;
    public SpriteRenderer avatar, spaceship;
    public Sprite[] listspace;

    // Use this for initialization
    void Start()
    {
        // The parent's position is captured once, so later clicks always return it to this Y,
        // wherever it has moved since.
        restPosition = transform.parent.transform.position;
    }

    void OnMouseDown()
    { 
        transform.parent.transform.DOMoveY (restPosition.y, 0.3f).SetEase (Ease.OutQuad);
        if (GameObject.Find("SoundClick") != null)
        {
            GameObject.Find("SoundClick").GetComponent<SoundFollow>().PlaySound();
        }
    }

    void Update()
    {
        // space must be a valid index into listspace, or this throws on every frame.
        spaceship.sprite = listspace[space];
    }


}
