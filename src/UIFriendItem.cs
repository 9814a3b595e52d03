/*
 * Shows one friend in the friend list with nickname, avatar and the UIChatUser status text, which
 * FriendStatusUpdateEvent refreshes while the row is enabled. Unfriend and chat clicks are handed
 * on to other code.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFriendItem : UIChatUser {
    public RawImage avarta;
    public Text nickNameText;

    public RectTransform rectTransform;

    [HideInInspector]
    public string nickname;


    void OnEnable()
    {
        EventManager.AddListener(EventName.FriendStatusUpdateEvent, OnFriendStatusUpdate);
    }

    void OnDisable()
    {
        EventManager.RemoveListener(EventName.FriendStatusUpdateEvent, OnFriendStatusUpdate);
    }

    public void SetData(ChatUserData info)
    {
        this.info        = info;
        this.nickname    = info.Nickname;
        nickNameText.text = info.Nickname;

        if (info.IsHaveAvatar()) {
            FBAvatarDownloader.Instance.LoadOrDownloadAvatar(avarta, info.fbId);
        }
    }

    public void MovetToTop() {
        rectTransform.SetAsFirstSibling();
    }

    /// <summary>
    /// The event carries this item itself, not its user, and it is raised before the object is
    /// destroyed so listeners can still read its info.
    /// </summary>
    public void OnUnfriendClick()
    {
        EventManager.TriggerEvent(EventName.UnfriendEvent, this);

        DestroyImmediate(gameObject);
    }

    public void OnChatClick()
    {
        UIChannelManager uiChannelMan = FindObjectOfType<UIChannelManager>();
        uiChannelMan.ShowOrCreatePrivateChannel(ChannelData.Parse(this.info));
    }

    public void OnPlayWithMeClick()
    {
    }
}
