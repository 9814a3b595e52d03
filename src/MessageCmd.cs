/// <summary>What a chat message carries: text, a friend request, or a play-with-me offer, join or cancel.</summary>
public enum MessageCmd
{
    Chat,
    FriendRequest,
    RaisePWM,
    JointPWM,
    CancelPWM
}
