/*
 * Shows one incoming friend request and turns its accept and deny clicks into
 * AcceptFriendRequestEvent and DenyFriendRequestEvent carrying the user, which UIFriendManager
 * handles.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFriendRequestItem : UIChatUser {
    public RawImage avarta;
    public Text nickNameText;

    public RectTransform rectTransform;

    public void SetData(ChatUserData info)
    {
        this.info        = info;
        nickNameText.text = info.Nickname;

        if (info.IsHaveAvatar() && avarta!=null)
        {
            FBAvatarDownloader.Instance.LoadOrDownloadAvatar(avarta, info.fbId);
        }
    }

    public void MovetToTop()
    {
        // The position is reset to the anchor before the row is moved first, so a new row sits at
        // its anchor.
        rectTransform.anchoredPosition = Vector3.zero;
        rectTransform.SetAsFirstSibling();
    }

    public void OAddFriendClick() {
        EventManager.TriggerEvent(EventName.AcceptFriendRequestEvent, info);
    }

    public void OnRemoveFriendClick()
    {
        EventManager.TriggerEvent(EventName.DenyFriendRequestEvent, info);
    }
}
