/*
 * Shows a text chat message with the local time and appends later messages to the same text.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMessageItem : UIMessageBase
{
    public Text chatMessage;

    bool isAvatarLoaded;

    public void SetAdapter(ChatUserData user, bool isOptMessage, MessageData msgInfo, bool isPrivateChannel)
    {
        this.isPrivateChannel = isPrivateChannel;
        this.info    = user;
        this.info.fbId = msgInfo.fbId;

        // Opt rows show the sender's nickname in color before the time and start the message on a
        // new line; other rows show only the time.
        if (isOptMessage)
        {
            chatMessage.text = "\n" + msgInfo.content;
            userInfo.text = string.Format("<color=#fb078b>{0}</color> {1}", user.Nickname, string.Format("{0:hh:mm:ss tt}", System.DateTime.Now));
        }
        else
        {
            userInfo.text = string.Format("{0:hh:mm:ss tt}", System.DateTime.Now);
            chatMessage.text = msgInfo.content;
        }

        // isAvatarLoaded keeps the avatar from being requested again when the same row is set once
        // more; info.fbId was copied from msgInfo above.
        if (!string.IsNullOrEmpty(msgInfo.fbId) && avartar != null && !isAvatarLoaded)
        {
            isAvatarLoaded = true;
            FBAvatarDownloader.Instance.LoadOrDownloadAvatar(avartar, info.fbId);
        }

    }

    /// <summary>
    /// Example: text "hi" plus content "ok" gives "hi\nok".
    /// </summary>
    public void AddChatMessage(MessageData msg)
    {
        chatMessage.text = string.Format("{0}\n{1}", chatMessage.text, msg.content);
    }
}
