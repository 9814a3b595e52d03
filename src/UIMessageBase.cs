/*
 * Base for chat message rows: holds the sender and whether the channel is private, and opens a
 * chat with the sender on an avatar click.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMessageBase : MonoBehaviour {
    
    [HideInInspector]
    public ChatUserData info;
    public Text userInfo;
    public RawImage avartar;
    protected bool isPrivateChannel;

    public void OnAvatarClick()
    {
        // Nothing happens in a private channel or on the player's own message; otherwise the
        // ChatClickEvent channel also carries the sender's fbId.
        if (isPrivateChannel || ChatHandler.Instance.IsItMe(info)) return;

        ChannelData chat = ChannelData.Parse(this.info);
        chat.fbId = info.fbId;
        EventManager.TriggerEvent(EventName.ChatClickEvent, chat);
    }

    public void Delete()
    {
        DestroyImmediate(gameObject);
    }

    public bool IsOfType<T>()
    {
        return this is T;
    }
}
