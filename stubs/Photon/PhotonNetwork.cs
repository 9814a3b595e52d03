// Stand-in for PUN classic's PhotonNetwork (Photon Unity Networking): the one local client of
// the in-process server in PhotonServer.cs. Operations act on the server at once; the answers
// (OnConnectedToMaster, OnJoinedRoom, OnPhotonRandomJoinFailed, OnPhotonPlayerConnected,
// OnPhotonPlayerPropertiesChanged, OnLeftRoom, ...) are queued and sent by name to the
// MonoBehaviours from the PhotonHandler's Update, one frame later, as PUN dispatches them;
// events go to OnEventCall.
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;

public static class PhotonNetwork
{
    public delegate void EventCallback(byte eventCode, object content, int senderId);

    public static EventCallback OnEventCall;
    public static ServerSettings PhotonServerSettings = ScriptableObject.CreateInstance<ServerSettings>();

    static readonly Queue<Action> inbox = new Queue<Action>();
    static PhotonPeer client;
    static PhotonHandler handler;
    static string nickName = string.Empty;

    public static bool connected
    {
        get { return client != null && client.Connected; }
    }

    public static bool inRoom
    {
        get { return connected && client.Room != null; }
    }

    public static Room room
    {
        get { return inRoom ? client.Room : null; }
    }

    public static PhotonPlayer player
    {
        get { return inRoom ? client.Player : null; }
    }

    public static PhotonPlayer[] playerList
    {
        get { return inRoom ? client.PlayerList : new PhotonPlayer[0]; }
    }

    public static bool isMasterClient
    {
        get { return inRoom && client.Player.IsMasterClient; }
    }

    public static string playerName
    {
        get { return nickName; }
        set
        {
            nickName = value;
            if (client != null) client.NickName = value;
        }
    }

    public static bool ConnectUsingSettings(string gameVersion)
    {
        if (connected) return false;
        client = new PhotonPeer(Guid.NewGuid().ToString(), nickName, gameVersion, true);
        Post(() => SendMonoMessage("OnConnectedToMaster", null));
        return true;
    }

    public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers)
    {
        return connected && client.JoinRandomRoom(expectedCustomRoomProperties, expectedMaxPlayers);
    }

    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        return connected && client.CreateRoom(roomName, roomOptions);
    }

    public static bool JoinRoom(string roomName)
    {
        return connected && client.JoinRoom(roomName);
    }

    public static bool LeaveRoom()
    {
        if (!inRoom) return false;
        client.LeaveRoom();
        return true;
    }

    /// <summary>Sends the event to the other players of the room (options: null, the default).</summary>
    public static bool RaiseEvent(byte eventCode, object eventContent, bool sendReliable, RaiseEventOptions options)
    {
        if (!inRoom) return false;
        client.RaiseEvent(eventCode, eventContent);
        return true;
    }

    internal static void Post(Action callback)
    {
        if (handler == null)
        {
            GameObject photonMono = new GameObject("PhotonMono");
            UnityEngine.Object.DontDestroyOnLoad(photonMono);
            handler = photonMono.AddComponent<PhotonHandler>();
        }
        inbox.Enqueue(callback);
    }

    /// <summary>Delivers what was queued before this frame; what the callbacks cause waits for the next.</summary>
    internal static void Dispatch()
    {
        for (int count = inbox.Count; count > 0 && inbox.Count > 0; count--) inbox.Dequeue()();
    }

    internal static void SendMonoMessage(string methodName, object argument)
    {
        HashSet<GameObject> targets = new HashSet<GameObject>();
        foreach (MonoBehaviour behaviour in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>()) targets.Add(behaviour.gameObject);
        foreach (GameObject target in targets) target.SendMessage(methodName, argument, SendMessageOptions.DontRequireReceiver);
    }
}

internal class PhotonHandler : MonoBehaviour
{
    void Update()
    {
        PhotonNetwork.Dispatch();
    }
}

public class ServerSettings : ScriptableObject
{
    public string ChatAppID;
}

public class RoomOptions
{
    public byte MaxPlayers;
    public Hashtable CustomRoomProperties;
    public string[] CustomRoomPropertiesForLobby;
}

public class TypedLobby
{
    public static readonly TypedLobby Default = new TypedLobby();
}

public class RaiseEventOptions
{
}
