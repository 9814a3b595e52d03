/// <summary>Messages published on a chat channel, each with its sender.</summary>
public delegate void OnGetMessages(ChannelData channelData, ChatUserData[] senders, MessageData[] messages);
