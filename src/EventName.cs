/// <summary>The events of the chat and friends screens (EventManager).</summary>
public enum EventName
{
    ChatClickEvent,
    ActivePrivateChannel,
    DeleteChatConversationEvent,
    AddFriendEvent,
    AddFriendSuccessEvent,
    AcceptFriendRequestEvent,
    AcceptFriendRequestSucessEvent,
    DenyFriendRequestEvent,
    RemainFriendRequestEvent,
    UnfriendEvent,
    FriendStatusUpdateEvent,
    JointPWMEvent
}
