/*
 * Shows one chat partner in a chat-head list: nickname, avatar, the status text from UIChatUser,
 * an add-friend button and a toggle that opens the conversation. SetData fills the row. While the
 * row is enabled, friend, status and channel events update its friend state or hide its
 * notification when they name its user. Clicks go out as EventManager events carrying either the
 * user or a ChannelData parsed from it, and SetToggleState changes the toggle without raising a
 * chat click.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIChatHeadItem : UIChatUser
{
    public RawImage avarta;
    public Text nickNameText;
    public GameObject addFriendButton;
    public RectTransform rectTransform;
    Animator mAnimator;
    public Toggle toggle;
    public FriendNotification notification;

    /// <summary>
    /// Set by SetToggleState when it changes the toggle, so the callback that change raises is
    /// treated as programmatic and does not fire a chat click; cleared after that one callback.
    /// </summary>
    bool ForceToggleState = false;

    void Awake()
    {
        mAnimator = GetComponent<Animator>();
    }

    /// <summary>
    /// Each listener added here is removed in OnDisable with the same handler, so a disabled row
    /// gets no events.
    /// </summary>
    void OnEnable()
    {
        EventManager.AddListener(EventName.UnfriendEvent,     OnUnfriendEvent);
        EventManager.AddListener(EventName.FriendStatusUpdateEvent, OnFriendStatusUpdate);
        EventManager.AddListener(EventName.AcceptFriendRequestSucessEvent, OnAcceptFriendRequestSucessEvent);
        EventManager.AddListener(EventName.ActivePrivateChannel, OnActivePrivateChannel);
        EventManager.AddListener(EventName.AddFriendSuccessEvent, OnAddFriendSuccessEvent);
    }

    void OnDisable()
    {
        EventManager.RemoveListener(EventName.UnfriendEvent,      OnUnfriendEvent);
        EventManager.RemoveListener(EventName.FriendStatusUpdateEvent,  OnFriendStatusUpdate);
        EventManager.RemoveListener(EventName.AcceptFriendRequestSucessEvent, OnAcceptFriendRequestSucessEvent);
        EventManager.RemoveListener(EventName.ActivePrivateChannel,OnActivePrivateChannel);
        EventManager.RemoveListener(EventName.AddFriendSuccessEvent, OnAddFriendSuccessEvent);
    }

    /// <summary>
    /// The notification is shown only when showNoti is true and is never hidden here.
    /// </summary>
    public void MoveToTop(bool showNoti)
    {
        rectTransform.SetAsFirstSibling();

        mAnimator.Play("PopAnimation");
        if (showNoti)
        {
            notification.gameObject.SetActive(true);
            notification.Noti();
        }
    }
    /// <summary>
    /// The status text is refreshed from any status the base class already holds, and the avatar is
    /// requested only when the user has one.
    /// </summary>
    public void SetData(ChatUserData info, bool isFriend)
    {
        this.info        = info;
        nickNameText.text = info.Nickname;
       
        UpdateFriendState(isFriend);

        ShowStatus();

        if (info.IsHaveAvatar())
        {
            FBAvatarDownloader.Instance.LoadOrDownloadAvatar(avarta, info.fbId);
        }

    }

    /// <summary>
    /// A friend sees the online status text and a non-friend sees the add-friend button, never
    /// both.
    /// </summary>
    void UpdateFriendState(bool isFriend)
    {
        addFriendButton.SetActive(!isFriend);
        onlineStateText.gameObject.SetActive(isFriend);
    }

    public void OnDeleteConversationClick()
    {
        EventManager.TriggerEvent(EventName.DeleteChatConversationEvent, ChannelData.Parse(info));
    }
    public void OnAddFriendClick()
    {
        EventManager.TriggerEvent(EventName.AddFriendEvent, this.info);
    }

    public void OnAddFriendSuccessEvent(object user)
    {
        ChatUserData userUpdated = (ChatUserData)user;
        if (userUpdated.IsSameUser(info))
        {
            UpdateFriendState(true);
        }
    }

    /// <summary>
    /// Only a switch to on made by the user fires a chat click. A switch to off, or the one
    /// callback raised by SetToggleState, only clears the flag.
    /// </summary>
    public void OnToggleClick(bool isOn)
    {
        if (isOn && !ForceToggleState)
        {
            HideNotification();

            EventManager.TriggerEvent(EventName.ChatClickEvent, ChannelData.Parse(info));
        }

        ForceToggleState = false;
    }

    public void HideNotification()
    {
        notification.gameObject.SetActive(false);
    }

    public void OnActivePrivateChannel(object user)
    {
        string uuid = (string)user;
        if (info.id.Equals(uuid))
        {
            HideNotification();
        }

    }

    /// <summary>
    /// Reads the friend state from ChatHandler for this row's own user instead of using the event
    /// argument, so any unfriend refreshes every enabled row.
    /// </summary>
    public void OnUnfriendEvent(object user)
    {
        bool isFriend = ChatHandler.Instance.IsFriend(this.info);

        UpdateFriendState(isFriend);

    }

    public void OnAcceptFriendRequestSucessEvent(object itemObj)
    {
        ChatUserData fUser = (ChatUserData)itemObj;
        if (fUser.IsSameUser(info))
        {
            UpdateFriendState(true);
        }

    }

    public void SetToggleGroup(ToggleGroup group)
    {
        toggle.group = group;
    }

    /// <summary>
    /// The flag is set only when the value really changes, because assigning the same value raises
    /// no toggle callback and the flag would stay set and swallow the next real click.
    /// </summary>
    public void SetToggleState(bool isOn) {
        ForceToggleState = toggle.isOn != isOn;
        toggle.isOn = isOn;
    }
}
