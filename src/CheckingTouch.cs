/*
 * Shows the touch prompt's title, content and button at full opacity with its collider on while
 * ItemManager.isDrag is true, and at 0.3 alpha with the collider off while it is false. The check
 * flag holds the look already applied, so Update writes colors only when the flag changes.
 */
using UnityEngine;

public class CheckingTouch : MonoBehaviour {
    public TextMesh title;
    public TextMesh content;
    public Collider2D boxButton;
    public SpriteRenderer clButton;
    bool check;
	// Use this for initialization
	void Start () {
	    // check starts opposite to the current drag flag, so the first UpdateColor always applies
	    // the matching look.
	    if (ItemManager.isDrag){
            check = false;
        }
        else{
            check = true;
        }
	}
	
	// Update is called once per frame
	void Update () {
        UpdateColor();
	}
    void UpdateColor(){
        if (ItemManager.isDrag){
            if (check){
                return;
            }
            check = true;
            Color cl = Color.white;
            cl.a = 1;
            title.color = cl;
            content.color = cl;
            boxButton.enabled = true;
            clButton.color = cl;

        }
        else{
            if (!check){
                return;
            }
            check = false;
            Color cl = Color.white;
            cl.a = 0.3f;
            title.color = cl;
            content.color = cl;
            boxButton.enabled = false;
            clButton.color = cl;
        }
    }
}
