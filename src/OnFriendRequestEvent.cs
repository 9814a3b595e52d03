/// <summary>A player asks to be friends.</summary>
public delegate void OnFriendRequestEvent(ChatUserData friend);
