// The chat verbs of "peer": another player's chat client, a second ChatClient on the same chat
// stand-in server, talking as the game's client does (user id: a 10-character id and the name;
// channels "ADIDIDIDI0World" and "ADIDIDIDI1" + language; messages as MessageData JSON). It knows
// the players it has seen on its channels or in its messages. What it receives is printed after
// each of its commands.
//   peer chat NAME                connects as NAME, online, on the world and country channels
//   peer say [#country] TEXT      says TEXT on the world (or country) channel
//   peer tell NAME TEXT           sends NAME a private message
//   peer befriend NAME            sends NAME a friend request
//   peer accept NAME              takes NAME as a friend (the answer to NAME's request)
//   peer challenge BET [crystal]  raises a play-with-me challenge on the world channel, with its room
//   peer take NAME                takes NAME's last challenge: answers it where it came, joins its room
//   peer inbox                    prints what it received
//   peer leave                    disconnects
// Its player's game makes or joins the challenge's room as PeerPvp.cs's players do, and plays the
// match there under its name (peer die NAME, ...).
using System;
using System.Collections.Generic;
using System.IO;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.Chat;
using UnityEngine;

public static partial class Peer
{
    static ChatPeer chat;

    static partial void RegisterChat()
    {
        Add("chat", (args, output) =>
        {
            chat?.Leave();
            chat = new ChatPeer(args.Trim());
            chat.Report(output);
        });
        Chat("say", (c, args) => c.Say(args));
        Chat("tell", (c, args) => c.Tell(args));
        Chat("befriend", (c, args) => c.Send(args, new MessageData(MessageCmd.FriendRequest, "Hi")));
        Chat("accept", (c, args) => c.Accept(args));
        Chat("challenge", (c, args) => c.Challenge(args));
        Chat("take", (c, args) => c.Take(args));
        Chat("inbox", (c, args) => null);
        Chat("leave", (c, args) => { c.Leave(); chat = null; return "left the chat"; });
    }

    static void Chat(string verb, Func<ChatPeer, string, string> run)
    {
        Add(verb, (args, output) =>
        {
            if (chat == null) { output.WriteLine("peer: not in the chat (peer chat NAME)"); return; }
            var c = chat;
            c.Report(output);
            string said = run(c, args.Trim());
            if (said != null) output.WriteLine("peer: " + said);
            c.Report(output);
        });
    }
}

class ChatPeer : IChatClientListener
{
    readonly ChatClient client;
    readonly ChatUserData me;
    readonly string world = "ADIDIDIDI0World", country = "ADIDIDIDI1" + Application.systemLanguage;
    readonly List<string> heard = new List<string>();
    readonly Dictionary<string, string> users = new Dictionary<string, string>();
    readonly Dictionary<string, KeyValuePair<string, PWMData>> challenges = new Dictionary<string, KeyValuePair<string, PWMData>>();
    PvpPeer game;

    public ChatPeer(string name)
    {
        me = new ChatUserData((name + "0000000000").Substring(0, 10), name);
        client = new ChatClient(this);
        client.Connect("", "1.0", new AuthenticationValues(me.SenderID));
        client.SetOnlineStatus(ChatUserStatus.Online);
        client.Subscribe(new[] { world, country }, 30);
    }

    public void Report(TextWriter output)
    {
        client.Service();
        foreach (var line in heard) output.WriteLine("peer: " + line);
        heard.Clear();
    }

    public string Say(string args)
    {
        string channel = world;
        if (args.StartsWith("#country "))
        {
            channel = country;
            args = args.Substring(9);
        }
        client.PublishMessage(channel, new MessageData(MessageCmd.Chat, args).ToMessage());
        return null;
    }

    public string Tell(string args)
    {
        var parts = args.Split(new[] { ' ' }, 2);
        return Send(parts[0], new MessageData(MessageCmd.Chat, parts.Length > 1 ? parts[1] : ""));
    }

    public string Send(string name, MessageData message)
    {
        if (!users.TryGetValue(name, out var user)) return "has not met " + name;
        client.SendPrivateMessage(user, message.ToMessage());
        return null;
    }

    public string Accept(string name)
    {
        if (!users.TryGetValue(name, out var user)) return "has not met " + name;
        client.AddFriends(new[] { user });
        return "took " + name + " as a friend";
    }

    public string Challenge(string args)
    {
        var parts = args.Split(' ');
        if (!int.TryParse(parts[0], out int bet)) return "challenge takes a bet";
        var data = new PWMData(bet, parts.Length > 1 && parts[1] == "crystal" ? BetType.Crystal : BetType.Gold, 5, 30000);
        client.PublishMessage(world, new MessageData(MessageCmd.RaisePWM, data.ToJson()).ToMessage());
        var properties = new Hashtable();
        properties[PvPConst.KEY_ROOM_FILTER] = "";
        properties[PvPConst.KEY_ROOM_PASSWORD] = data.roomCode;
        Room().Join(data.roomCode, new RoomOptions { MaxPlayers = 2, CustomRoomProperties = properties, CustomRoomPropertiesForLobby = new[] { PvPConst.KEY_ROOM_FILTER, PvPConst.KEY_ROOM_PASSWORD } });
        return "raised a challenge of " + bet + " " + data.betType + " in room " + data.roomCode;
    }

    public string Take(string name)
    {
        if (!challenges.TryGetValue(name, out var challenge)) return "has no challenge of " + name;
        var message = new MessageData(MessageCmd.JointPWM, challenge.Value.ToJson()).ToMessage();
        if (challenge.Key == null) client.SendPrivateMessage(users[name], message);
        else client.PublishMessage(challenge.Key, message);
        return "took the challenge of " + name + " and " + Room().Join(challenge.Value.roomCode);
    }

    /// <summary>Its player's game, out of the room of any earlier challenge.</summary>
    PvpPeer Room()
    {
        game = Peer.Pvp(me.Nickname);
        game.Quit();
        return game;
    }

    public void Leave()
    {
        game?.Quit();
        client.Disconnect();
        client.Service();
    }

    /// <summary>Notes what a message from a sender says; channel null for a private one.</summary>
    void Hear(string sender, object message, string channel)
    {
        var from = ChatUserData.Parse(sender);
        var data = MessageData.Parse((string)message);
        if (!me.IsSameUser(from)) users[from.Nickname] = sender;
        string where = channel == null ? "privately" : "on " + ChannelData.Parse(channel).channelName;
        switch (data.cmd)
        {
            case MessageCmd.RaisePWM:
                var pwm = PWMData.Parse(data.content);
                challenges[from.Nickname] = new KeyValuePair<string, PWMData>(channel, pwm);
                heard.Add(from.Nickname + " raised a challenge " + where + ": " + pwm.bet + " " + pwm.betType + ", room " + pwm.roomCode);
                break;
            case MessageCmd.JointPWM:
                heard.Add(from.Nickname + " took the challenge " + PWMData.Parse(data.content).roomCode + " " + where);
                break;
            case MessageCmd.FriendRequest:
                heard.Add(from.Nickname + " asks to be friends: " + data.content);
                break;
            default:
                heard.Add(from.Nickname + " says " + where + ": " + data.content);
                break;
        }
    }

    public void OnGetMessages(string channelName, string[] senders, object[] messages)
    {
        for (int i = 0; i < senders.Length; i++) Hear(senders[i], messages[i], channelName);
    }

    public void OnPrivateMessage(string sender, object message, string channelName)
    {
        if (sender != me.SenderID) Hear(sender, message, null);
    }

    public void OnStatusUpdate(string user, int status, bool gotMessage, object message)
    {
        heard.Add(ChatUserData.Parse(user).Nickname + " is " + new StatusData(user, status).GetReadableStatus());
    }

    public void OnConnected() { heard.Add("connected as " + me.Nickname); }
    public void OnDisconnected() { heard.Add("disconnected"); }
    public void DebugReturn(DebugLevel level, string message) { heard.Add(level + ": " + message); }
    public void OnChatStateChange(ChatState state) { }
    public void OnSubscribed(string[] channels, bool[] results) { }
    public void OnUnsubscribed(string[] channels) { }
}
