/*
 * A clickable tab that, on click, calls loadlistfre or loadlistall on a depending on friend. It
 * shows its own sprite and hides the two in other, then eases the scroll content back to where it
 * started.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChoseButon : MonoBehaviour
{

    public ScrollRect scrollrect;
    public SpriteRenderer[] other;
    SpriteRenderer current;
    public Vector2 startpoint, cu;
    public bool reload, friend;
    public demo a;

    // Use this for initialization
    void Start()
    {
        current = transform.GetComponent<SpriteRenderer>();
        startpoint = scrollrect.content.anchoredPosition;
    }

    // Update is called once per frame
    void Update()
    {
        if (a == null)
            return;
        cu = scrollrect.content.anchoredPosition;
        if (reload)
        {
            // A Lerp with factor 10 * deltaTime closes about that share of the remaining gap each
            // frame, roughly a sixth at 60 fps.
            Vector2 pos = Vector2.Lerp(scrollrect.content.anchoredPosition, startpoint, 10 * Time.deltaTime);
            scrollrect.content.anchoredPosition = pos;
            // A Lerp alone only approaches the target, so the reload stops once the content is
            // within 3 units above startpoint, or anywhere below it.
            if (scrollrect.content.anchoredPosition.y <= startpoint.y + 3)
                reload = false;
        }

    }

    public void OnMouseDown()
    {

        if (a == null)
            return;
        if (friend)
        {
            a.loadlistfre();
        }
        else
        {
            a.loadlistall();
        }
        reload = true;
        current.enabled = true;
        // other must hold at least two renderers.
        other[0].enabled = false;
        other[1].enabled = false;
    }

    public void reloadleaderboad()
    {
    }
}
