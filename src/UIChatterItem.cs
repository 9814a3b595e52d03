/*
 * Fills a chatter row's nickname and online-status texts from a ChatterItem; its two click
 * handlers do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIChatterItem : MonoBehaviour {

    public Text nickname;
    public Text onlineStatus;

    public void SetAdapter(ChatterItem item) {
        nickname.text      = item.nickName;
        onlineStatus.text  = item.onlineStatus;
    }

    public void OnClickDeleteConverstaion() {

    }
    public void OnClickAddFriend() { 
    
    }
}
