/*
 * Converts chat channels to and from a single string holding a fixed ten-character id followed by
 * the name, and builds channels from user data.
 */
using System;

public class ChannelData
{
    public string id;
    public string channelName;
    public string fbId { get;set;}

    public ChannelData() { }

    public ChannelData(string id, string channelName)
    {
        this.id = id;
        this.channelName = channelName;
    }

    /// <summary>
    /// The first ten characters become the id and the rest the name; input shorter than ten
    /// characters makes Substring throw.
    /// </summary>
    public static ChannelData Parse(string channelInfo) {
        string id = channelInfo.Substring(0, 10);
        string name = channelInfo.Substring(10, (channelInfo.Length - 10));
        return new ChannelData(id, name);
    }

    public static ChannelData Parse(ChatUserData userInfo) {
        return new ChannelData(userInfo.id, userInfo.Nickname) { fbId = userInfo.fbId };
    }

    public string ToChannelInfo() {
        return id + channelName;
    }

    public bool IsSameChannel(ChannelData other) {
        return this.id.Equals(other.id);
    }
}
