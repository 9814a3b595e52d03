// Stand-in for Photon Chat (ExitGames.Client.Photon.Chat): the chat client and its listener over
// a chat server kept in this process. A client connects under the user id of its
// AuthenticationValues; its callbacks are queued and delivered inside Service(). Channels keep
// their messages as history; a private message reaches its target and is echoed to its sender;
// a status change reaches every client that listed the user's id with AddFriends. Calls while
// not connected report an error and do nothing.
using System;
using System.Collections.Generic;

namespace ExitGames.Client.Photon.Chat
{
    public enum ChatState { ConnectedToFrontEnd, Disconnected }

    /// <summary>
    /// This stub defines only three of Photon Chat's status values; the real class also has others,
    /// such as Invisible (1) and Away (3).
    /// </summary>
    public static class ChatUserStatus
    {
        public const int Offline = 0;
        public const int Online = 2;
        public const int Playing = 6;
    }

    public class AuthenticationValues
    {
        public string UserId { get; set; }

        public AuthenticationValues(string userId)
        {
            UserId = userId;
        }
    }

    public interface IChatClientListener
    {
        void DebugReturn(DebugLevel level, string message);
        void OnDisconnected();
        void OnConnected();
        void OnChatStateChange(ChatState state);
        void OnGetMessages(string channelName, string[] senders, object[] messages);
        void OnPrivateMessage(string sender, object message, string channelName);
        void OnSubscribed(string[] channels, bool[] results);
        void OnUnsubscribed(string[] channels);
        void OnStatusUpdate(string user, int status, bool gotMessage, object message);
    }

    public class ChatClient
    {
        static readonly List<ChatClient> online = new List<ChatClient>();
        static readonly Dictionary<string, List<KeyValuePair<string, object>>> history = new Dictionary<string, List<KeyValuePair<string, object>>>();

        readonly IChatClientListener listener;
        readonly Queue<Action> pending = new Queue<Action>();
        readonly List<string> channels = new List<string>();
        readonly List<string> friends = new List<string>();
        int status = ChatUserStatus.Offline;

        public string UserId { get; private set; }

        public ChatClient(IChatClientListener listener)
        {
            this.listener = listener;
        }

        public bool Connect(string appId, string appVersion, AuthenticationValues authValues)
        {
            // This stub ignores appId and appVersion and connects at once without a server. Photon
            // Chat reaches a name server and then a front-end server under that app id and
            // version.
            if (online.Contains(this)) return false;
            UserId = authValues.UserId;
            online.Add(this);
            pending.Enqueue(() => listener.OnChatStateChange(ChatState.ConnectedToFrontEnd));
            pending.Enqueue(listener.OnConnected);
            return true;
        }

        /// <summary>
        /// In this stub Service only delivers the queued callbacks, while in Photon Chat it also
        /// sends and receives on the network connection.
        /// </summary>
        public void Service()
        {
            while (pending.Count > 0) pending.Dequeue()();
        }

        public bool Subscribe(string[] channels, int messagesFromHistory)
        {
            if (!Ready("Subscribe")) return false;
            bool[] results = new bool[channels.Length];
            for (int i = 0; i < channels.Length; i++)
            {
                if (!this.channels.Contains(channels[i])) this.channels.Add(channels[i]);
                results[i] = true;
            }
            pending.Enqueue(() => listener.OnSubscribed(channels, results));
            foreach (string channel in channels)
            {
                List<KeyValuePair<string, object>> past;
                if (!history.TryGetValue(channel, out past)) continue;
                int count = Math.Min(past.Count, messagesFromHistory);
                if (count <= 0) continue;
                string[] senders = new string[count];
                object[] messages = new object[count];
                for (int i = 0; i < count; i++)
                {
                    senders[i] = past[past.Count - count + i].Key;
                    messages[i] = past[past.Count - count + i].Value;
                }
                pending.Enqueue(() => listener.OnGetMessages(channel, senders, messages));
            }
            return true;
        }

        public bool Unsubscribe(string[] channels)
        {
            if (!Ready("Unsubscribe")) return false;
            foreach (string channel in channels) this.channels.Remove(channel);
            pending.Enqueue(() => listener.OnUnsubscribed(channels));
            return true;
        }

        public bool PublishMessage(string channelName, object message, bool forwardAsWebhook = false)
        {
            // This stub ignores forwardAsWebhook, which in Photon Chat passes the message on to
            // the app's configured webhooks.
            if (!Ready("PublishMessage")) return false;
            if (!history.ContainsKey(channelName)) history[channelName] = new List<KeyValuePair<string, object>>();
            history[channelName].Add(new KeyValuePair<string, object>(UserId, message));
            string sender = UserId;
            foreach (ChatClient client in online)
                if (client.channels.Contains(channelName))
                    client.pending.Enqueue(() => client.listener.OnGetMessages(channelName, new[] { sender }, new[] { message }));
            return true;
        }

        public bool SendPrivateMessage(string target, object message, bool forwardAsWebhook = false)
        {
            // forwardAsWebhook is ignored here as well.
            if (!Ready("SendPrivateMessage")) return false;
            string sender = UserId;
            foreach (ChatClient client in online)
                if (client != this && client.UserId == target)
                    client.pending.Enqueue(() => client.listener.OnPrivateMessage(sender, message, target + ":" + sender));
            pending.Enqueue(() => listener.OnPrivateMessage(sender, message, sender + ":" + target));
            return true;
        }

        public bool AddFriends(string[] friends)
        {
            if (!Ready("AddFriends")) return false;
            foreach (string friend in friends)
            {
                if (!this.friends.Contains(friend)) this.friends.Add(friend);
                foreach (ChatClient client in online)
                    if (client.status != ChatUserStatus.Offline && client.UserId == friend)
                    {
                        string user = client.UserId;
                        int userStatus = client.status;
                        pending.Enqueue(() => listener.OnStatusUpdate(user, userStatus, false, null));
                    }
            }
            return true;
        }

        public bool RemoveFriends(string[] friends)
        {
            if (!Ready("RemoveFriends")) return false;
            foreach (string friend in friends) this.friends.Remove(friend);
            return true;
        }

        public bool SetOnlineStatus(int status)
        {
            if (!Ready("SetOnlineStatus")) return false;
            this.status = status;
            BroadcastStatus();
            return true;
        }

        public void Disconnect()
        {
            if (!online.Contains(this)) return;
            status = ChatUserStatus.Offline;
            BroadcastStatus();
            online.Remove(this);
            channels.Clear();
            pending.Enqueue(() => listener.OnChatStateChange(ChatState.Disconnected));
            pending.Enqueue(listener.OnDisconnected);
        }

        bool Ready(string operation)
        {
            if (online.Contains(this)) return true;
            listener.DebugReturn(DebugLevel.ERROR, operation + " called while not connected to the chat server.");
            return false;
        }

        void BroadcastStatus()
        {
            string user = UserId;
            int userStatus = status;
            foreach (ChatClient client in online)
                if (client.friends.Contains(user))
                    client.pending.Enqueue(() => client.listener.OnStatusUpdate(user, userStatus, false, null));
        }
    }
}
