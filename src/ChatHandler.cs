/*
 * Wraps a Photon Chat client as a lazily created, scene-persistent singleton that connects a user,
 * joins default channels, sends and routes public and private messages, and keeps a friend list.
 * Connect builds the client and its channel list; OnConnected then loads the friend list saved as
 * JSON in PlayerPrefs, registers each friend with the server and fires the connect callback.
 * Incoming messages arrive through the listener methods and are parsed into channel, user and
 * message objects before being handed to the public delegates. Friend requests wait in
 * waitingRequestList until accepted, denied or added, and friend changes are saved back.
 */
using UnityEngine;
using ExitGames.Client.Photon.Chat;
using ExitGames.Client.Photon;
using System;
using System.Collections.Generic;
using JsonFx.Json;
using Facebook.Unity;

/// <summary>
/// Serialized container for the friend list; FriendListString returns the sender IDs in list order.
/// </summary>
public class FriendListData {
	public List<ChatUserData> friendsList = new List<ChatUserData>();

	public string[] FriendListString() {
		string[] friendIdList = new string[friendsList.Count];
		for(int i = 0; i < friendsList.Count; i++) {
			friendIdList[i] = friendsList[i].SenderID;
		}
		return friendIdList;
	}
}

public class ChatHandler : MonoBehaviour, IChatClientListener{

	/// <summary>
	/// AddFriend rejects once the list holds 50 friends.
	/// </summary>
	public const int MAX_FRIEND_PERMISION = 50; 
	public ChatClient chatClient;
	/// <summary>
	/// Number of past messages requested per channel on each subscribe.
	/// </summary>
	private int mHistoryLengthToFetch = 30;
	public string facebookId {
		get; set;
	}
    
	private static ChatHandler mInstance = null;

	private ChannelData[] mChannelsToJoinOnConnect;
	private Action<bool> mConnectSuccessCallback = null;
	private FriendListData mFriendListData = new FriendListData();

	public List<ChatUserData> waitingRequestList = new List<ChatUserData>();
	private ChatUserData myInfo;
	/// <summary>
	/// Reuses any existing component in the scene; only when none exists does it create a
	/// persistent object holding a new one.
	/// </summary>
	public static ChatHandler Instance {
		get {
			if(mInstance == null) { 
				mInstance = FindObjectOfType<ChatHandler>();
				if(mInstance == null) {
					GameObject chatManagerObject = new GameObject("[ChatMananger]");
					DontDestroyOnLoad(chatManagerObject);
					mInstance = chatManagerObject.AddComponent<ChatHandler>();
				}
			}
			return mInstance;
		}
	}

	void Awake() {
		mInstance = this;
	}

	public void Connect(string userName, string facebookId = null, string[] defaultChannelToJoins = null, Action<bool> connectSuccessCallback = null) {
		// isConnected is set only in OnConnected, so a second call before then builds a new
		// client, while calls after it keep the first user and channels and invoke the stored
		// callback, not the one passed now.
		if(!isConnected) {
			myInfo = ChatUserData.Create(userName);
			this.facebookId = facebookId;
			mChannelsToJoinOnConnect = ConvertToChannelData(defaultChannelToJoins);
			mConnectSuccessCallback = connectSuccessCallback;
			chatClient = new ChatClient(this);
			// The SenderID built from userName is the chat user ID used for authentication.
			chatClient.Connect(PhotonNetwork.PhotonServerSettings.ChatAppID, "1.0", new AuthenticationValues(myInfo.SenderID));
			Debug.Log("Connecting as: " + myInfo.Nickname);
		} else { 
			if(mConnectSuccessCallback != null)
				mConnectSuccessCallback(true);
		}
	}

	private bool isConnected = false;

	//IChat Functions
	public void OnConnected() {
		isConnected = true;
		Debug.Log("OnConnected!");
		Singleton<WaitScene>.Instance.HideLoading ();
		// The saved list replaces any in-memory one before friends are registered, one AddFriends
		// call per friend.
		LoadLocalFriendListData();
		for(int i = 0; i < mFriendListData.friendsList.Count;i++) {
			chatClient.AddFriends(new string[] { 
				mFriendListData.friendsList[i].SenderID
			});
		}
		chatClient.SetOnlineStatus(ChatUserStatus.Online);

		if(mConnectSuccessCallback != null)
			mConnectSuccessCallback(true);

		// Services the client every 10 seconds in addition to Update; cancelled in OnDisconnected.
		InvokeRepeating("KeepConnection", 0, 10);
	}

	public void KeepConnection() {
		chatClient.Service();
	}
	
	/// <summary>
	/// Subscribes all default channels in one call; does nothing when Connect got no channel names.
	/// </summary>
	public void SubcribleDefautChannel() {
		if(mChannelsToJoinOnConnect != null && mChannelsToJoinOnConnect.Length > 0) {
			string[] channelNameArrayToSubscribe = new string[mChannelsToJoinOnConnect.Length];
			for(int i = 0; i < channelNameArrayToSubscribe.Length;i++) {
				channelNameArrayToSubscribe[i] = mChannelsToJoinOnConnect[i].ToChannelInfo();
			}
			chatClient.Subscribe(channelNameArrayToSubscribe, mHistoryLengthToFetch);
		}
	}

	public void UnsubscribeDefaultChannels() {
		Debug.Log("UnsubscribeDefaultChannels called");
		if(mChannelsToJoinOnConnect != null && mChannelsToJoinOnConnect.Length > 0) {
			Debug.Log("UnsubscribeDefaultChannels");
			string[] channelNameArrayToSubscribe = new string[mChannelsToJoinOnConnect.Length];
			for(int i = 0; i < channelNameArrayToSubscribe.Length;i++) {
				channelNameArrayToSubscribe[i] = mChannelsToJoinOnConnect[i].ToChannelInfo();
			}
			chatClient.Unsubscribe(channelNameArrayToSubscribe);
		}
	}
	public void OnDisconnected() {
		CancelInvoke("KeepConnection");
		isConnected = false;
		Debug.Log("OnDisconnected!");
		Singleton<WaitScene>.Instance.HideLoading ();
       
        // The reconnect prompt appears only in the chat scene: confirming reconnects with the
        // saved name and current Facebook user ID, declining loads EndLessChose.
        if (ItemManager.isChatScene)
        {
            TordeFen.SingletonPopup<DialogConfirm>.Instance.Show(Localization.LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.text_disconnect_chat_msg), delegate {
                string username = PlayerPrefs.GetString("NameUser", string.Empty);
                Singleton<WaitScene>.Instance.ShowLoading();
                AccessToken token = AccessToken.CurrentAccessToken;
                string fbId = token == null ? string.Empty : token.UserId;
                // The success flag is ignored, so ChatScene loads whether or not the reconnect
                // worked.
                Instance.Connect(username, fbId, GetDefaultChannelToJoin(), delegate (bool success) {
                    Singleton<WaitScene>.Instance.LoadScene("ChatScene");
                });
            }, delegate {
                Singleton<WaitScene>.Instance.LoadScene("EndLessChose");
               
            });
        }
    }

    string[] GetDefaultChannelToJoin()
    {
        // World plus the saved language setting as the second channel name.
        return new string[] { "World", Localization.LocalizationManager.Instance.LoadLanguageSetting() };
    }

	public void SetPlayingStatus() {
		chatClient.SetOnlineStatus(ChatUserStatus.Playing);
	}
	private Dictionary<string, ChannelData> connectedPrivateChannels = new Dictionary<string, ChannelData>();
	public void AddConnectedPrivateChannel(ChannelData channel) {
		// A channel with the same name already tracked is replaced.
		connectedPrivateChannels[channel.channelName] = channel;
	}

	public void RemoveConnectedPrivateChannel(ChannelData channel) {
		connectedPrivateChannels.Remove(channel.channelName);
	}

	public bool IsItMe(ChatUserData user) {
		return myInfo.IsSameUser(user);
	}

	/// <summary>
	/// Only the latest callback is kept and it is never cleared, so it also receives later
	/// subscribe results, including default-channel ones.
	/// </summary>
	public void SubscribeChannel(ChannelData channelData, Action<ChannelData[]> callback) {
		OnSubscribedPrivateChannel = callback;
		chatClient.Subscribe(new string[] { channelData.ToChannelInfo() }, mHistoryLengthToFetch);
		AddConnectedPrivateChannel(channelData);
	}

	public void UnSubscribeChannel(ChannelData channelData) {
		chatClient.Unsubscribe(new string[] { channelData.ToChannelInfo() });
		RemoveConnectedPrivateChannel(channelData);
	}

	/// <summary>
	/// No-op unless the user is a friend; otherwise unregisters, drops any pending request, removes
	/// the first match and saves.
	/// </summary>
	public void RemoveFriend(ChatUserData user) {
		if(IsFriend(user)) {
			chatClient.RemoveFriends(new string[] { user.SenderID });
			CheckRemoveWaitingRequestFriend(user);
			for(int i = 0; i < mFriendListData.friendsList.Count;i++) {
				if(mFriendListData.friendsList[i].IsSameUser(user)) {
					mFriendListData.friendsList.RemoveAt(i);
					break;
				}
			}
			SaveLocalFriendList(mFriendListData);
		}
	}

	/// <summary>
	/// Removes only the first matching pending request.
	/// </summary>
	private void CheckRemoveWaitingRequestFriend(ChatUserData user) {
		for(int i = 0; i < waitingRequestList.Count;i++) {
			if(waitingRequestList[i].IsSameUser(user)) {
				waitingRequestList.RemoveAt(i);
				break;
			}
		}
	}

	/// <summary>
	/// Only clears the pending request; the friend list changes through AddFriend.
	/// </summary>
	public void AcceptFriend(ChatUserData user) {
		CheckRemoveWaitingRequestFriend(user);
	}

	public bool IsFriend(ChatUserData user) {
		for(int i = 0; i < mFriendListData.friendsList.Count;i++) {
			if(mFriendListData.friendsList[i].IsSameUser(user)) {
				return true;
			}
		}
		return false;
	}

	public void UpdateFriendData(ChatUserData user) {
		for(int i = 0; i < mFriendListData.friendsList.Count;i++) {
			if(mFriendListData.friendsList[i].IsSameUser(user)) {
				mFriendListData.friendsList[i] = user;
				break;
			}
		}
	}

	/// <summary>
	/// The cap is checked first, so at 50 friends even an existing friend gets the failure callback
	/// and no update. An existing friend is refreshed and saved only when the new data carries an
	/// fbId, with no callback. A new friend gets the success callback before being registered,
	/// cleared from pending requests, appended and saved.
	/// </summary>
	public void AddFriend(ChatUserData user, Action<bool, string> callback = null) {
		if(mFriendListData.friendsList.Count >= MAX_FRIEND_PERMISION) {
			if(callback != null)
				callback(false, "Reach max friend");
			return;
		}
		if(IsFriend(user)) {
			if(!string.IsNullOrEmpty(user.fbId)) {
				UpdateFriendData(user);
				SaveLocalFriendList(mFriendListData);
			}
			return;
		}
		if(callback != null)
			callback(true, string.Empty);
		chatClient.AddFriends(new string[] { user.SenderID });
		CheckRemoveWaitingRequestFriend(user);
		mFriendListData.friendsList.Add(user);
		SaveLocalFriendList(mFriendListData);
	}

	/// <summary>
	/// Returns the live list, so changes made by callers are saved with the next save.
	/// </summary>
	public List<ChatUserData> FriendList {
		get {
			return mFriendListData.friendsList;
		}
	}

	public void OnChatStateChange(ChatState state) {
		
	}

	#region ChannelAction
	/// <summary>
	/// Stamps the current Facebook ID onto the message when one is set, then publishes to the
	/// channel's encoded name.
	/// </summary>
	public void SendPublishMessage(ChannelData channelInfo, MessageData content) {
		if(!string.IsNullOrEmpty(facebookId)) {
			content.fbId = facebookId ;
		}
		chatClient.PublishMessage(channelInfo.ToChannelInfo(), content.ToMessage(), false);
	}

	/// <summary>
	/// Does nothing without a listener; otherwise each sender and message at the same index is
	/// parsed, expecting string messages.
	/// </summary>
	public void OnGetMessages(string channelInfo, string[] senders, object[] messages) {
		if(PublishMessagesDelegate != null) {
			ChatUserData[] senderDatas = new ChatUserData[senders.Length];
			MessageData[] messageDatas = new MessageData[senders.Length];
			for(int i = 0; i < senders.Length;i++) {
				senderDatas[i] = ChatUserData.Parse(senders[i]);
				messageDatas[i] = MessageData.Parse((string)(messages[i]));
			}
			PublishMessagesDelegate(ChannelData.Parse(channelInfo), senderDatas, messageDatas);
		}
	}

	#endregion

	#region PrivateMessageAction
	private Action<ChannelData[]> OnSubscribedPrivateChannel;
	/// <summary>
	/// Every subscribe result, default or private, goes to the last callback set by
	/// SubscribeChannel.
	/// </summary>
	public void OnSubscribed(string[] channels, bool[] results) {
		Debug.Log("OnSubscribed: " + string.Join(", ", channels));
		if(OnSubscribedPrivateChannel != null) {
			OnSubscribedPrivateChannel(ParseChannelData(channels));
		}
	}

	public void OnUnsubscribed(string[] channels) {
		
	}

	public ChannelData[] DefaultChannelToJoint {
		get {
			return mChannelsToJoinOnConnect;
		}
	}

	/// <summary>
	/// Expects the default channel array to exist; Connect leaves it null when given no names.
	/// </summary>
	public bool IsPublicChannel(ChannelData channelInfo) {
		for(int i = 0; i < mChannelsToJoinOnConnect.Length;i++) {
			if(channelInfo.IsSameChannel(mChannelsToJoinOnConnect[i])) {
				return true;
			}
		}
		return false;
	}
	public void SendChatMessage(ChannelData targetChannelData, MessageData content) {
		if(!string.IsNullOrEmpty(facebookId)) {
			content.fbId = facebookId ;
		}
		chatClient.SendPrivateMessage(targetChannelData.ToChannelInfo(), content.ToMessage(), false);
	}

	public void SendPrivateMessage(ChannelData targetChannel, MessageData content) {
		if(!string.IsNullOrEmpty(facebookId)) {
			content.fbId = facebookId ;
		}
		chatClient.SendPrivateMessage(targetChannel.ToChannelInfo(), content.ToMessage(), false);
	}

	public void SendFriendRequest(ChannelData targetChannel, string message) {
		MessageData data = new MessageData(MessageCmd.FriendRequest, message);
		if(!string.IsNullOrEmpty(facebookId)) {
			data.fbId = facebookId ;
		}
		chatClient.SendPrivateMessage(targetChannel.ToChannelInfo(), data.ToMessage(), false);
	}

	public bool IsWaitingRequestAccept(ChatUserData user) {
		for(int i = 0; i < waitingRequestList.Count;i++) {
			if(waitingRequestList[i].IsSameUser(user)) {
				return true;
			}
		}
		return false;
	}

	public void DenyFriendRequest(ChatUserData user) {
		CheckRemoveWaitingRequestFriend(user);
	}

	/// <summary>
	/// Expects at least one ':' in the channel name; the part between the first and second ':' is
	/// parsed, so "a:b:c" gives "b".
	/// </summary>
	public void OnPrivateMessage(string sender, object message, string channelName) {
		BPDebug.LogMessage("channelName: " + channelName);
		string[] nameParts = channelName.Split(':');
		string realChannelName = nameParts[1];
		BPDebug.LogMessage("realChannelName: " + realChannelName);
		ChannelData channel = ChannelData.Parse(realChannelName);	
		ChatUserData senderData = ChatUserData.Parse(sender);

		MessageData messageData = MessageData.Parse((string)(message));
		// Requests from strangers are queued once with their fbId and announced; requests from
		// friends, from self or already queued are dropped. Other commands go to the
		// private-message delegate with the sender's fbId set on the channel.
		if(messageData.cmd == MessageCmd.FriendRequest) {
			if(!IsFriend(senderData) &&
				!IsItMe(senderData) &&
				!IsWaitingRequestAccept(senderData)) {
				senderData.fbId = messageData.fbId;
				waitingRequestList.Add(senderData);
				if(FriendRequestDelegate != null) {
					FriendRequestDelegate(senderData);
				}
			}
		} else {
			if(PrivateMessagesDelegate != null) {
				channel.fbId = messageData.fbId;
				PrivateMessagesDelegate(channel, senderData, messageData);
			}
		}
	}
	#endregion

	#region firendAction
	public OnFriendStatusUpdate FriendStatusUpdateDelegate;
	public OnFriendRequestEvent FriendRequestDelegate;
	public OnGetMessages PublishMessagesDelegate;
	public OnGetPrivateMessages PrivateMessagesDelegate;
	/// <summary>
	/// The first matching friend's status changes at once, but the delegate fires 0.5 seconds later
	/// through a coroutine.
	/// </summary>
	public void OnStatusUpdate(string user, int status, bool gotMessage, object message) {
		for(int i = 0; i < mFriendListData.friendsList.Count; i++) {
			if(mFriendListData.friendsList[i].IsSameUser(ChatUserData.Parse(user))) {
				mFriendListData.friendsList[i].status = status;
				break;
			}
		}
		StartCoroutine(IDelay(0.5f, delegate() { 
			if(FriendStatusUpdateDelegate != null) {
				FriendStatusUpdateDelegate(new StatusData(user, status, gotMessage, message));
			}
		}));
	}

	/// <summary>
	/// Returns 0 for users not in the friend list.
	/// </summary>
	public int GetFriendStatus(ChatUserData friend) {
		for(int i = 0; i <mFriendListData.friendsList.Count; i++) {
			if(mFriendListData.friendsList[i].IsSameUser(friend)) {
				return mFriendListData.friendsList[i].status;
			}
		}
		return 0;
	}

	IEnumerator<WaitForSeconds> IDelay(float seconds, Action callback) {
		yield return new WaitForSeconds(seconds);
		callback();
	}
#endregion

	public void OnApplicationQuit() {
		// Disconnects on quit only when a client was created.
		if(chatClient != null) {
			chatClient.Disconnect();
		}
	}

	public void Update() {
		if(chatClient != null) {
			// Services the client every frame so listener callbacks are delivered.
			chatClient.Service();
		}
	}

	public void DebugReturn(DebugLevel level, string message) {
		
		// Maps the client's error and warning levels to the matching Unity log calls and logs
		// everything else normally.
		if(level == DebugLevel.ERROR) {
			Debug.LogError(message);
		}
		else if(level == DebugLevel.WARNING) {
			Debug.LogWarning(message);
		}
		else {
			Debug.Log(message);
		}
	}

	#region LocalData
	/// <summary>
	/// Replaces the in-memory list entirely; a missing or empty pref gives an empty list.
	/// </summary>
	private void LoadLocalFriendListData() {
		string friendListString = PlayerPrefs.GetString("FriendListB",string.Empty);
		if(!string.IsNullOrEmpty(friendListString)) {
			mFriendListData = JsonReader.Deserialize<FriendListData>(friendListString);
		} else {
			mFriendListData = new FriendListData();
		}
	}

	private void SaveLocalFriendList(FriendListData friendData) {
		string friendDataString = JsonWriter.Serialize(friendData);
		PlayerPrefs.SetString("FriendListB", friendDataString);
	}
	#endregion

	private ChannelData[] ConvertToChannelData(string[] channelNames) {
		// Null input gives null; otherwise each name is paired with a fixed prefix plus its index,
		// so the second name gets index 1.
		if(channelNames == null) {
			return null;
		}
		
		ChannelData[] converted = new ChannelData[channelNames.Length];
		for(int i = 0; i < converted.Length;i++) {
			converted[i] = new ChannelData("ADIDIDIDI" + i, channelNames[i]);
		}
		return converted;
	}

	private ChannelData[] ParseChannelData(string[] channelInfos) {
		ChannelData[] converted = new ChannelData[channelInfos.Length];
		for(int i=0; i < channelInfos.Length;i++) {
			converted[i] = ChannelData.Parse(channelInfos[i]);
		}
		return converted;
	}

	public void SendCancelPWM(ChannelData channel, bool isPublicChannel, PWMData data) {
		MessageData message = new MessageData(MessageCmd.CancelPWM, data.ToJson());
		// Public channels go through publish, all others through a private send.
		if(isPublicChannel) {
			SendPublishMessage(channel, message);
		} else {
			SendPrivateMessage(channel, message);
		}
	}

    /// <summary>
    /// Flushes the avatar cache before disconnecting; the resulting OnDisconnected handles any
    /// reconnect prompt.
    /// </summary>
    public void Disconnected()
    {
        FBAvatarDownloader.Instance.FlushCache();
        chatClient.Disconnect();
    }
}
