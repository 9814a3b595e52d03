/*
 * Displays one channel's messages and sends the player's input to it. Incoming messages become
 * prefab items under content: consecutive chat lines from the same user merge into the last
 * bubble, RaisePWM messages become play-with-me cards, and join or cancel messages disable the
 * card with the same room code. Sends are throttled by a per-channel ChatTimeValidator and go to
 * ChatHandler as private or published messages depending on channelType. After each new item the
 * list is trimmed from the oldest end down to messageLimit.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Localization;
using ABIPlugins;


public class UIChatChannel : MonoBehaviour
{
    public Toggle tabToggle;
    public ChannelType channelType;
    public Text channelNameText;
    public UIMessageItem optChatMessage;
    public UIMessageItem myChatMessage;
    public UIPlayWithMeItem pwmItemPrefab;
    public InputField InputFieldChat;
    public Transform content;
    public GameObject notification;
    
    public readonly List<UIMessageBase> mMessages = new List<UIMessageBase>();
    private VerticalLayoutGroup mContentVerticalLayoutGroup;

    /// <summary>
    /// This is the bubble that the next line from the same user merges into; it is null after a
    /// card, so the next chat line starts a new bubble.
    /// </summary>
    private UIMessageBase mLastSenderMessage = null;
    public RectTransform rectTransform;
    /// <summary>
    /// Increments once per created item and names it; it is never reset, so names stay distinct
    /// after truncation.
    /// </summary>
    private int messageIndex = 0;

    public ChannelData channelInfo;
    /// <summary>
    /// A value of zero or below turns truncation off.
    /// </summary>
    public int messageLimit = 0;

    

    private PWMData mLastPWMData;

    void Awake()
    {
        // Any channel waking sets this static flag, which ClickRaisePWMEvent clears before it
        // creates a room.
        ItemManager.isChatScene = true;
        mContentVerticalLayoutGroup = content.GetComponent<VerticalLayoutGroup>();
        mChatTimeValidator = new ChatTimeValidator();
    }

    void OnEnable()
    {
        EventManager.AddListener(EventName.JointPWMEvent, OnPWMEvent);
        EventManager.AddListener(EventName.DeleteChatConversationEvent, ClosePrivateChannel);
    }

    void OnDisable()
    {
        EventManager.RemoveListener(EventName.JointPWMEvent, OnPWMEvent);
        EventManager.RemoveListener(EventName.DeleteChatConversationEvent, ClosePrivateChannel);

    }

    public void ClosePrivateChannel(object channel) {
        // Only the world channel reacts when a conversation is deleted, turning its own tab on.
        if (channelType == ChannelType.World) {
            if(this.tabToggle != null)
                this.tabToggle.isOn = true;
        }
    }

    public bool IsTabActive(){
        return this.tabToggle.isOn;
    }

    public void OnPWMEvent(object obj)
    {

    }

    public void AssignChannel(ChannelData channelData, int messageLimit)
    {
        this.channelInfo = channelData;

        this.channelNameText.text = channelData.channelName;

        this.messageLimit = messageLimit;

        if (this.tabToggle != null)
        {
            // Every tab joins the chat toggle group that PvPModeManager shares among channels.
            this.tabToggle.group = PvPModeManager.Ref.chatToggleGroup;
        }
    }

    public void ShowNotification(bool state) {
        this.notification.SetActive(state);
    }

    public void Show()
    {
        // Last sibling draws this panel in front; Hide does the reverse.
        this.rectTransform.SetAsLastSibling();
        if (this.tabToggle != null)
        {
            this.tabToggle.isOn = true;
        }
    }

    public void OnToggleValueChange(bool isOn) {
        // Fires on every change, on or off, passing the channel id.
        EventManager.TriggerEvent(EventName.ActivePrivateChannel, channelInfo.id);
    }

    public void Hide()
    {
        this.rectTransform.SetAsFirstSibling();
        if (this.tabToggle != null)
        {
            this.tabToggle.isOn = false;
        }
    }

    public void AddNewMessage(ChatUserData user, MessageData msg)
    {
        // Play-with-me commands are checked before merging, so they never join a chat bubble.
        if (msg.cmd == MessageCmd.RaisePWM)
        {
            bool fromOther = !ChatHandler.Instance.IsItMe(user);
            UIPlayWithMeItem item = Instantiate<UIPlayWithMeItem>(this.pwmItemPrefab, Vector3.zero, Quaternion.identity, content);
            item.name = messageIndex.ToString();
            item.SetAdapter(user, PWMData.Parse(msg.content), channelInfo, fromOther, channelType == ChannelType.Individual);
            mMessages.Add(item);
            // Clearing the last bubble makes the next chat line start a new bubble below the card.
            mLastSenderMessage = null;
            messageIndex++;

            TruncateMessages();
        }
        else if (msg.cmd == MessageCmd.JointPWM || msg.cmd == MessageCmd.CancelPWM) {
            // Every card whose room code matches the one in the content is disabled; cards already
            // truncated away are no longer in the list and are not found.
            for (int i = 0; i < mMessages.Count; i++) {
                if (mMessages[i].IsOfType<UIPlayWithMeItem>()) {
                    UIPlayWithMeItem item = (UIPlayWithMeItem)mMessages[i];
                    if (item.data.roomCode.Equals(PWMData.Parse(msg.content).roomCode)) {
                        BPDebug.LogMessage("DisablePWM AddNewMessage", false);
                        item.DisablePWM();
                    }
                }
            }
        }
        else if (mLastSenderMessage != null && mLastSenderMessage.info.IsSameUser(user))
        {
            UpdateLastSenderMsg(msg);
        }
        else
        {
            InstanceNewSenderWithMessage(user, msg);
        }
    }

    public void AddNewMessages(ChatUserData[] senders, MessageData[] messages)
    {
        // senders and messages pair by index, so messages must be at least as long as senders.
        for (int i = 0; i < senders.Length; i++)
        {
            AddNewMessage(senders[i], messages[i]);
        }
    }

    public void OnClickSend()
    {
        SendOnEnterOrClick();
    }

    public void OnEnterSend()
    {
        SendOnEnterOrClick();
    }

    private void SendOnEnterOrClick() {
        // Empty input returns before the validator runs, so it uses up no send quota.
        if (string.IsNullOrEmpty(this.InputFieldChat.text))
            return;

        // A refused send shows the wait from whichever limit failed and leaves the typed text in
        // the field.
        if (!mChatTimeValidator.IsCanSendNextMsg()) {
            SingletonPopup<DialogConfirm>.Instance.Show(string.Format(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.text_waiting_x_seconds), mChatTimeValidator.WaitingTimeForNextMsg));
            return;
        }

        // Private text is sent uncut, while public text is cut to 100 characters in
        // SendPublishMessage.
        if (channelType == ChannelType.Individual)
        {
            MessageData message = new MessageData(MessageCmd.Chat, this.InputFieldChat.text);
            ChatHandler.Instance.SendChatMessage(this.channelInfo, message);
            this.InputFieldChat.text = string.Empty;
        }
        else
        {
            SendPublishMessage();
        }
    }

    private void SendPublishMessage() {
        string newMsg = GetCutChatMsg(this.InputFieldChat.text);
        MessageData message = new MessageData(MessageCmd.Chat, newMsg);
        ChatHandler.Instance.SendPublishMessage(this.channelInfo, message);
        this.InputFieldChat.text = string.Empty;
    }

    string GetCutChatMsg(string originMsg) {
        string newMsg = originMsg;
        // e.g. a 130-character message keeps characters 0 to 99.
        if (originMsg.Length > 100) {
            newMsg = originMsg.Substring(0, 100);
        }

        return newMsg;
    }

    private void SendPrivateMessage() {
        string newMsg = GetCutChatMsg(this.InputFieldChat.text);
        MessageData message = new MessageData(MessageCmd.Chat, newMsg);
        ChatHandler.Instance.SendPrivateMessage(this.channelInfo, message);
        this.InputFieldChat.text = string.Empty;
    }

    private void UpdateLastSenderMsg(MessageData msg)
    {
        ((UIMessageItem)this.mLastSenderMessage).AddChatMessage(msg);
    }

    private ChatTimeValidator mChatTimeValidator;

    public void ClickRaisePWMEvent() {
        SingletonPopup<PWMModePopup>.Instance.Show((bet, betType) => {
            // The level is checked only after a stake is picked; below 5, a message is shown and
            // nothing is sent.
            if(PlayerPrefs.GetInt("Level") < 5) {
                SingletonPopup<DialogConfirm>.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_pass_x_lv_campaign_first, 4));
                return;
            }

            // The stake must be affordable in its own currency, as decided by CheckGold or
            // CheckCrystal.
            if ((betType == BetType.Gold && Singleton<GoldInapp>.Instance.CheckGold(bet)) || (betType == BetType.Crystal && Singleton<GoldInapp>.Instance.CheckCrystal(bet))) {
                int level = PlayerPrefs.GetInt("Level", 1);
                // Unset values default to level 1 and combat 30000.
                int combat = PlayerPrefs.GetInt("CombatPower", 30000);
                // The room code fixed here is later both the card's match key and the room
                // password.
                mLastPWMData = new PWMData(bet, betType, level, combat);
                MessageData message = new MessageData(MessageCmd.RaisePWM, mLastPWMData.ToJson());
                // Individual channels send the challenge privately and others publish it;
                // pwmPublicChannel records which route was taken.
                if (channelType == ChannelType.Individual) {
                    ItemManager.pwmPublicChannel = false;
                    ChatHandler.Instance.SendPrivateMessage(channelInfo, message);
                } else {
                    ItemManager.pwmPublicChannel = true;
                    ChatHandler.Instance.SendPublishMessage(channelInfo, message);
                }

                // These statics hold the challenge's channel, data and player count for code
                // outside this class.
                ItemManager.pwmChannelInfo = channelInfo;
                ItemManager.pwmData = mLastPWMData;
                ItemManager.isChatScene = false;
                ItemManager.maxPlayer = MAX_PLAYER.PVP2;
                
                // No room filters are passed, and the room code is used as the password.
                var config = CreateGameConfig(MAX_PLAYER.PVP2, mLastPWMData.bet, mLastPWMData.betType, null, mLastPWMData.roomCode);
                TSingleton<PvPGameFlowHandler>.Instance.CreateRoomWithCode(config);
            } else {
                // When the stake can't be paid, confirming this dialog opens DialogInapp, with a
                // different argument for gold and for crystal.
                SingletonPopup<DialogConfirm>.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(betType == BetType.Gold ? LocalizationKey.text_missing_gold : LocalizationKey.text_missing_crystal), () => {
                    SingletonPopup<DialogInapp>.Instance.Show(betType == BetType.Gold ? 0 : 3);
                }, null);
            }
        });
    }
    
    public static PvPGameConfig CreateGameConfig(int maxPlayer, int bet, BetType betType, int[] roomFilters, string password = "") {
        return new PvPGameConfig() {
            roomFilters = roomFilters,
            maxPlayer = maxPlayer,
            bet = bet,
            betType = betType,
            password = password
        };
    }

    private void InstanceNewSenderWithMessage(ChatUserData userInfo, MessageData msgInfo)
    {
        bool fromOther = !ChatHandler.Instance.IsItMe(userInfo);
        // Other users' messages use the optChatMessage prefab and the player's own use
        // myChatMessage.
        UIMessageItem chatMessage = Instantiate<UIMessageItem>(fromOther ? optChatMessage : myChatMessage, Vector3.zero, Quaternion.identity, content);
        chatMessage.name = messageIndex.ToString();
        chatMessage.SetAdapter(userInfo, fromOther, msgInfo, (this.channelType == ChannelType.Individual));
        mMessages.Add(chatMessage);
        mLastSenderMessage = chatMessage;
        messageIndex++;

        TruncateMessages();
    }

    /// <summary>
    /// e.g. with a limit of 20 and 23 items, items 0 to 2, the oldest, are deleted and then removed
    /// from the list in one range.
    /// </summary>
    public void TruncateMessages()
    {
        if (this.messageLimit <= 0) return;
        if (mMessages.Count <= this.messageLimit) return;
        var truncateCount = mMessages.Count - this.messageLimit;
        for (var i = 0; i < truncateCount; i++)
        {
            mMessages[i].Delete();
        }
        mMessages.RemoveRange(0, truncateCount);
    }
}
