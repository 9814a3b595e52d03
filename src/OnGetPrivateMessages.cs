/// <summary>A private message and its sender.</summary>
public delegate void OnGetPrivateMessages(ChannelData channelData, ChatUserData sender, MessageData message);
