/*
 * Routes incoming chat to the right channel view and manages private conversations. Public
 * channels are a fixed array, filled in Start from ChatHandler's default channel list, keeping 30
 * messages each. Private conversations are created on demand and keyed by channel id; each pairs a
 * hidden UIChatChannel that keeps 20 messages with a chat head in a shared toggle group. Messages
 * arrive through ChatHandler's publish and private delegates, and conversations open and close
 * through ChatClickEvent and DeleteChatConversationEvent. All of these are subscribed only while
 * the object is enabled.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Localization;

public class UIChannelManager : MonoBehaviour
{
    public UIChatChannel[] publicChannels;
    public readonly int publicChannelLimitMesssage = 30;
    public readonly int privateChannelLimitMesssage = 20;

    public RectTransform rectTransform;
    public UIChatChannel chatChannelPrefab;

    public ToggleGroup chatHeadToggleGroup;

    /// <summary>
    /// Holds one entry per open private conversation, added by InstantiateNewPrivateChannel and
    /// removed by ClosePrivateChannel.
    /// </summary>
    private Dictionary<string, IndividualChannelInfo> actIndivChannel = new Dictionary<string, IndividualChannelInfo>();

    public UIChatHeadItem chatHeadItemPrefab;
    public Transform chatHeadContent;

    public Transform privateChannelParent;

    /// <summary>
    /// Counts every chat head ever created and never goes down, so head names stay distinct after
    /// conversations close.
    /// </summary>
    private int activeChatHeadIndex = 0;

    private ChannelData activePrivateChannel;

    public Toggle chatTabToggle;

    // Use this for initialization
    void Start()
    {
        ItemManager.fromChat = true;
        ChatHandler.Instance.SubcribleDefautChannel();

        // Channels are assigned by index, so publicChannels needs at least as many entries as the
        // default list.
        if (ChatHandler.Instance.DefaultChannelToJoint != null) {
            for (int i = 0; i < ChatHandler.Instance.DefaultChannelToJoint.Length; i++) {
                publicChannels[i].AssignChannel(ChatHandler.Instance.DefaultChannelToJoint[i], publicChannelLimitMesssage);
            }
        }
    }


    void OnEnable() {
        // Pairing these with the removals in OnDisable keeps a disabled manager from receiving
        // messages or events.
        ChatHandler.Instance.PublishMessagesDelegate += OnGetMessages;
        ChatHandler.Instance.PrivateMessagesDelegate += OnGetPrivateMessages;
        EventManager.AddListener(EventName.DeleteChatConversationEvent, ClosePrivateChannel);
        EventManager.AddListener(EventName.ChatClickEvent, ShowOrCreatePrivateChannel);
    }

    void OnDisable() {
        ChatHandler.Instance.PublishMessagesDelegate -= OnGetMessages;
        ChatHandler.Instance.PrivateMessagesDelegate -= OnGetPrivateMessages;
        EventManager.RemoveListener(EventName.DeleteChatConversationEvent, ClosePrivateChannel);
        EventManager.RemoveListener(EventName.ChatClickEvent, ShowOrCreatePrivateChannel);

    }

    public void OnGetPrivateMessages(ChannelData channelData, ChatUserData sender, MessageData message) {
        // A single private message is wrapped in one-element arrays so both delegates share
        // UpdatePrivateChannel.
        UpdatePrivateChannel(channelData, new ChatUserData[1] { sender }, new MessageData[1] { message });
    }

    public void OnGetMessages(ChannelData channelData, ChatUserData[] senders, MessageData[] messages) {
        if (ChatHandler.Instance.IsPublicChannel(channelData)) {
            // Only the first public channel whose id matches gets the batch; if none matches, the
            // messages are dropped.
            for (int i = 0; i < publicChannels.Length; i++) {
                if (publicChannels[i].channelInfo.IsSameChannel(channelData)) {
                    publicChannels[i].AddNewMessages(senders, messages);
                    break;
                }
            }
        } else {
            UpdatePrivateChannel(channelData, senders, messages);
        }
    }

    public UIChatChannel InstantiateNewPrivateChannel(ChannelData channelData, ChatUserData[] senders = null, MessageData[] messages = null) {
        IndividualChannelInfo newInfo = new IndividualChannelInfo();
        // The peer's user data comes from the channel itself: the channel id becomes the user id
        // and the channel name the nickname.
        newInfo.userData = new ChatUserData(channelData.id, channelData.channelName);
        newInfo.userData.fbId = channelData.fbId;

        //create chat channel
        UIChatChannel newChatChannel = Instantiate<UIChatChannel>(chatChannelPrefab, Vector3.zero, Quaternion.identity, privateChannelParent);
        newChatChannel.rectTransform.localPosition = Vector3.zero;
        // A new conversation starts hidden behind the open channel; ShowOrCreatePrivateChannel
        // shows it explicitly when the user asked for it.
        newChatChannel.Hide();
        newChatChannel.AssignChannel(channelData, privateChannelLimitMesssage);
        if (senders != null)
            newChatChannel.AddNewMessages(senders, messages);

        newInfo.chatChannel = newChatChannel;


        //create chat head
        UIChatHeadItem newChatHead = Instantiate<UIChatHeadItem>(chatHeadItemPrefab, Vector3.zero, Quaternion.identity, chatHeadContent);
        newInfo.chatHead = newChatHead;
        newChatHead.name = activeChatHeadIndex.ToString();
        newChatHead.SetData(newInfo.userData, ChatHandler.Instance.IsFriend(newInfo.userData));
        newChatHead.SetToggleGroup(chatHeadToggleGroup);
        newChatHead.SetToggleState(true);
        // MoveToTop gets true only when the first sender is someone else; a conversation opened by
        // a click passes no senders and so gets false.
        newChatHead.MoveToTop(senders != null && senders.Length > 0 && !ChatHandler.Instance.IsItMe(senders[0]));

        activeChatHeadIndex++;

        // Both callers check ContainsKey first, because Add throws on an id that is already
        // present.
        actIndivChannel.Add(channelData.id, newInfo);
        return newChatChannel;
    }

    public void ShowOrCreatePrivateChannel(System.Object channel) {
        chatTabToggle.isOn = true;
        // The event payload must be a ChannelData, otherwise this cast throws.
        ChannelData channelData = (ChannelData)channel;
        // Making the manager the last sibling draws it above the other UI under the same parent.
        rectTransform.SetAsLastSibling();
        if (actIndivChannel.ContainsKey(channelData.id)) {
            actIndivChannel[channelData.id].chatChannel.Show();
            actIndivChannel[channelData.id].chatHead.SetToggleState(true);
        } else {
            InstantiateNewPrivateChannel(channelData).Show();
        }
    }

    public void UpdatePrivateChannel(ChannelData channelData, ChatUserData[] senders = null, MessageData[] messages = null) {
        if (actIndivChannel.ContainsKey(channelData.id)) {
            if (senders != null) {
                actIndivChannel[channelData.id].chatChannel.AddNewMessages(senders, messages);
                // Only the first sender of a batch is checked; the head is raised only for someone
                // else's message while this conversation's tab is off.
                if (!ChatHandler.Instance.IsItMe(senders[0]) && !actIndivChannel[channelData.id].chatChannel.IsTabActive()) {
                    actIndivChannel[channelData.id].chatHead.MoveToTop(true);
                }
            }
        } else {
            // An unknown id creates the conversation in the background, already holding these
            // messages.
            InstantiateNewPrivateChannel(channelData, senders, messages);
        }
    }

    public void ClosePrivateChannel(object channel) {
        ChannelData channelData = (ChannelData)channel;
        if (actIndivChannel.ContainsKey(channelData.id)) {
            IndividualChannelInfo closedInfo = actIndivChannel[channelData.id];
            // The entry leaves the dictionary before its objects are destroyed, and the channel is
            // then unsubscribed in ChatHandler.
            actIndivChannel.Remove(channelData.id);
            // DestroyImmediate removes the objects at once rather than at the end of the frame.
            DestroyImmediate(closedInfo.chatChannel.gameObject);
            DestroyImmediate(closedInfo.chatHead.gameObject);
            ChatHandler.Instance.UnSubscribeChannel(channelData);
        }
    }

    public void UpdatePrivateChannel(ChatUserData user, MessageData message) {
        // This overload writes to publicChannels[2], so the array needs at least three entries.
        publicChannels[2].AddNewMessage(user, message);
    }

    public void ShowWorldChannel() {
        rectTransform.SetAsLastSibling();
        // The world methods use index 0 and the country methods index 1 of publicChannels.
        publicChannels[0].Show();
    }

    public void UpdateWorldChannel(ChatUserData[] senders, MessageData[] messages) {
        publicChannels[0].AddNewMessages(senders, messages);
    }

    public void ShowCountryChannel() {
        rectTransform.SetAsLastSibling();
        publicChannels[1].Show();
    }

    public void UpdateCountryChangel(ChatUserData[] senders, MessageData[] messages) {
        publicChannels[1].AddNewMessages(senders, messages);
    }
}
