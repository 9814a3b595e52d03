/*
 * Holds a tab's active and inactive images; OnActive does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITab : MonoBehaviour {

    public Image     activeImage;
    public Image     deactiveImage;

    public void OnActive() { 
    
    }
}
