// "ChatScene": the world and country channels, the private conversations with their chat heads,
// the friend list with its requests, the play-with-me popup and the back button (type 14). The
// buttons, toggles and input fields call the game's handlers as the scene's inspector wires them.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Build;

public static partial class Scenes
{
    static partial void RegisterChat()
    {
        Engine.AddScene("ChatScene", ChatScene);
    }

    /// <summary>
    /// Creates a button, adds call as a persistent listener, and returns the button so a caller can
    /// keep it or ignore it.
    /// </summary>
    static Button OnClick(string name, Transform parent, UnityAction call)
    {
        var b = Button(name, parent);
        b.onClick.AddPersistentListener(call);
        return b;
    }

    /// <summary>
    /// Same pattern as OnClick, for a toggle: call receives the toggle's new on/off value.
    /// </summary>
    static Toggle OnToggle(string name, Transform parent, UnityAction<bool> call)
    {
        var t = Add<Toggle>(name, parent);
        t.onValueChanged.AddPersistentListener(call);
        return t;
    }

    /// <summary>
    /// Runs build inside Engine.BuildPrefab and returns T from the game object it produced.
    /// GetComponent looks only on that object, so T must be on the root that build returns;
    /// otherwise the result is null.
    /// </summary>
    static T Prefab<T>(System.Func<Component> build) where T : Component
    {
        return Engine.BuildPrefab(() => build().gameObject).GetComponent<T>();
    }

    /// <summary>A chat panel: its tab, the input sent on the end of the edit or by btnSend, the messages, btnPWM.</summary>
    static UIChatChannel Channel(string name, Transform parent, ChannelType type, UIMessageItem other, UIMessageItem mine, UIPlayWithMeItem pwm)
    {
        var c = Add<UIChatChannel>(name, parent);
        c.channelType = type;
        c.rectTransform = (RectTransform)c.transform;
        c.optChatMessage = other;
        c.myChatMessage = mine;
        c.pwmItemPrefab = pwm;
        // Selecting the tab calls the channel's OnToggleValueChange with the new value.
        c.tabToggle = OnToggle("tab", c.transform, c.OnToggleValueChange);
        c.channelNameText = Text("channelNameText", c.transform);
        c.InputFieldChat = Add<InputField>("InputFieldChat", c.transform);
        // onEndEdit passes the typed text to OnEnterSend, so ending the edit sends the message;
        // btnSend sends it by click.
        c.InputFieldChat.onEndEdit.AddPersistentListener(c.OnEnterSend);
        OnClick("btnSend", c.transform, c.OnClickSend);
        OnClick("btnPWM", c.transform, c.ClickRaisePWMEvent);
        // Messages go under content, stacked by the vertical layout.
        c.content = Add<VerticalLayoutGroup>("content", c.transform).transform;
        return c;
    }

    /// <summary>A message bubble; a click on its avatar opens a conversation with the sender.</summary>
    static UIMessageItem Bubble(string name)
    {
        // "OtherMessage" and "MyMessage" come from this same builder and differ only in name.
        return Prefab<UIMessageItem>(() =>
        {
            var m = Add<UIMessageItem>(name);
            m.avartar = Add<RawImage>("avartar", m.transform);
            // The avatar gets its own Button, so only a click on the avatar, not on the rest of
            // the bubble, calls OnAvatarClick.
            m.avartar.gameObject.AddComponent<Button>().onClick.AddPersistentListener(m.OnAvatarClick);
            return m;
        });
    }

    static void ChatScene()
    {
        var canvas = Obj("Canvas").transform;
        Add<PvPModeManager>("PvPModeManager", canvas);
        // The two bubble prefabs and the play-with-me prefab are built once here and passed to
        // every channel, public and private.
        var other = Bubble("OtherMessage");
        var mine = Bubble("MyMessage");
        var pwm = Prefab<UIPlayWithMeItem>(() =>
        {
            var p = Add<UIPlayWithMeItem>("PlayWithMe");
            p.FullInfoGroup = Obj("FullInfoGroup", p.transform);
            p.betIcon = Add<Image>("betIcon", p.FullInfoGroup.transform).gameObject.AddComponent<ImageChange>();
            // The bet icon has two sprite slots for ImageChange to swap between.
            p.betIcon.listSprite = new Sprite[2];
            p.pwmButton = OnClick("pwmButton", p.FullInfoGroup.transform, p.OnClickJointPWM);
            return p;
        });

        var channels = Add<UIChannelManager>("UIChannelManager", canvas);
        channels.rectTransform = (RectTransform)channels.transform;
        channels.publicChannels = new[]
        {
            Channel("WorldChannel", channels.transform, ChannelType.World, other, mine, pwm),
            Channel("CountryChannel", channels.transform, ChannelType.World, other, mine, pwm)
        };
        // Turns the first public tab on without firing OnToggleValueChange, so the scene opens
        // with that tab selected and no handler runs.
        channels.publicChannels[0].tabToggle.SetIsOnWithoutNotify(true);
        channels.chatHeadToggleGroup = Add<ToggleGroup>("ChatHeads", channels.transform);
        channels.chatHeadContent = channels.chatHeadToggleGroup.transform;
        channels.privateChannelParent = Obj("PrivateChannels", channels.transform).transform;
        // The parent is null, so the private channel is built as a root object of its own prefab
        // rather than under the manager.
        channels.chatChannelPrefab = Prefab<UIChatChannel>(() => Channel("PrivateChannel", null, ChannelType.Individual, other, mine, pwm));
        channels.chatHeadItemPrefab = Prefab<UIChatHeadItem>(() =>
        {
            var h = Add<UIChatHeadItem>("ChatHead");
            h.gameObject.AddComponent<Animator>();
            h.rectTransform = (RectTransform)h.transform;
            // The head's toggle calls OnToggleClick. The add-friend button is stored as a game
            // object, while the delete button is only wired.
            h.toggle = OnToggle("toggle", h.transform, h.OnToggleClick);
            h.addFriendButton = OnClick("btnAddFriend", h.transform, h.OnAddFriendClick).gameObject;
            OnClick("btnDelete", h.transform, h.OnDeleteConversationClick);
            return h;
        });

        var friends = Add<UIFriendManager>("UIFriendManager", canvas);
        friends.friendRequestContent = Obj("FriendRequests", friends.transform).transform;
        friends.friendListContent = Obj("FriendList", friends.transform).transform;
        Add<FriendNotification>("FriendNotification", friends.transform);
        // Friend rows get Unfriend and Chat buttons. Request rows get Accept, wired to
        // OAddFriendClick, and Deny, wired to OnRemoveFriendClick.
        friends.fiendItemPrefab = Prefab<UIFriendItem>(() =>
        {
            var f = Add<UIFriendItem>("Friend");
            f.rectTransform = (RectTransform)f.transform;
            OnClick("btnUnfriend", f.transform, f.OnUnfriendClick);
            OnClick("btnChat", f.transform, f.OnChatClick);
            return f;
        });
        friends.fiendRequestItemPrefab = Prefab<UIFriendRequestItem>(() =>
        {
            var r = Add<UIFriendRequestItem>("FriendRequest");
            r.rectTransform = (RectTransform)r.transform;
            OnClick("btnAccept", r.transform, r.OAddFriendClick);
            OnClick("btnDeny", r.transform, r.OnRemoveFriendClick);
            return r;
        });

        // The popup starts inactive. Each of its four buttons calls its own handler for one stake.
        var popup = Add<PWMModePopup>("PWMModePopup", canvas, false);
        OnClick("btn1000Gold", popup.transform, popup.OnCLick1000Gold);
        OnClick("btn3000Gold", popup.transform, popup.OnClick3000Gold);
        OnClick("btn10KGold", popup.transform, popup.OnClick10KGold);
        OnClick("btn5Crystal", popup.transform, popup.OnClick5Crystal);

        Add<EventBackButton>("EventBackButton", canvas).type = 14;
        RewardPanel(canvas);
    }
}
