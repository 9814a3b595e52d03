// Stand-in for the Photon game server that PUN classic talks to, kept in this process: rooms
// with a size, open and visible flags, custom properties (those listed for the lobby match
// JoinRandomRoom) and an ordered player list whose first player is the master client. Each
// client is a PhotonPeer: PhotonNetwork drives the local one, and a test or the host brings in
// others (opponents) with PhotonServer.Connect. Property values keep their boxed types; every
// change reaches all players of the room, the setter included; events reach the others. The local
// client's callbacks go to the MonoBehaviours by name, as PUN sends them.
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;

public static class PhotonServer
{
    public static readonly List<Room> Rooms = new List<Room>();

    /// <summary>Connects another client (an opponent) under a user id, a nickname and a game version.</summary>
    public static PhotonPeer Connect(string userId, string nickName, string gameVersion)
    {
        return new PhotonPeer(userId, nickName, gameVersion, false);
    }

    internal static Hashtable Copy(Hashtable table)
    {
        Hashtable copy = new Hashtable();
        foreach (KeyValuePair<object, object> entry in table)
            copy[entry.Key] = entry.Value is Hashtable ? Copy((Hashtable)entry.Value) : entry.Value;
        return copy;
    }

    /// <summary>Sets the given properties (a null value removes its key) and gives what changed.</summary>
    internal static Hashtable Merge(Hashtable properties, Hashtable changes)
    {
        Hashtable changed = Copy(changes);
        foreach (KeyValuePair<object, object> entry in changed)
        {
            if (entry.Value == null) properties.Remove(entry.Key);
            else properties[entry.Key] = entry.Value is Hashtable ? Copy((Hashtable)entry.Value) : entry.Value;
        }
        return changed;
    }
}

public class PhotonPeer
{
    internal readonly bool isLocal;
    readonly string gameVersion;

    public string UserId { get; private set; }
    public string NickName { get; set; }
    public bool Connected { get; private set; }
    public Room Room { get; private set; }
    public PhotonPlayer Player { get; private set; }
    /// <summary>The events this client received: code and content.</summary>
    public readonly List<KeyValuePair<byte, object>> Events = new List<KeyValuePair<byte, object>>();

    internal PhotonPeer(string userId, string nickName, string gameVersion, bool isLocal)
    {
        UserId = userId;
        NickName = nickName;
        this.gameVersion = gameVersion;
        this.isLocal = isLocal;
        Connected = true;
    }

    public PhotonPlayer[] PlayerList
    {
        get { return Room != null ? Room.players.ToArray() : new PhotonPlayer[0]; }
    }

    public bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, int expectedMaxPlayers)
    {
        if (!Connected || Room != null) return false;
        foreach (Room room in PhotonServer.Rooms)
            if (room.CanJoin(gameVersion) && room.IsVisible && (expectedMaxPlayers == 0 || room.MaxPlayers == expectedMaxPlayers)
                && room.Lists(expectedCustomRoomProperties))
            {
                Join(room);
                return true;
            }
        Notify("OnPhotonRandomJoinFailed", new object[] { (short)32760, "No match found" });
        return false;
    }

    public bool CreateRoom(string roomName, RoomOptions roomOptions)
    {
        if (!Connected || Room != null) return false;
        if (roomName != null && PhotonServer.Rooms.Exists(r => r.Name == roomName))
        {
            Notify("OnPhotonCreateRoomFailed", new object[] { (short)32766, "A game with the specified id already exist." });
            return false;
        }
        Room room = new Room(roomName ?? Guid.NewGuid().ToString(), roomOptions, gameVersion);
        PhotonServer.Rooms.Add(room);
        Join(room);
        return true;
    }

    public bool JoinRoom(string roomName)
    {
        if (!Connected || Room != null) return false;
        Room room = PhotonServer.Rooms.Find(r => r.Name == roomName && r.CanJoin(gameVersion));
        if (room == null)
        {
            Notify("OnPhotonJoinRoomFailed", new object[] { (short)32758, "Game does not exist" });
            return false;
        }
        Join(room);
        return true;
    }

    public void SetPlayerProperties(Hashtable properties)
    {
        if (Player != null) Player.SetCustomProperties(properties);
    }

    /// <summary>Sends an event to the other players of the room.</summary>
    public void RaiseEvent(byte eventCode, object eventContent)
    {
        if (Room == null) return;
        foreach (PhotonPlayer other in Room.players.ToArray())
            if (other != Player) other.peer.Receive(eventCode, eventContent, Player.ID);
    }

    public void LeaveRoom()
    {
        if (Room == null) return;
        Room room = Room;
        PhotonPlayer left = Player;
        room.players.Remove(left);
        Room = null;
        Player = null;
        if (room.players.Count == 0) PhotonServer.Rooms.Remove(room);
        // When the first player leaves and the next one becomes master client, this stub sends no
        // OnMasterClientSwitched, unlike PUN, which sends it to the players who remain.
        foreach (PhotonPlayer other in room.players.ToArray()) other.peer.Notify("OnPhotonPlayerDisconnected", left);
        Notify("OnLeftRoom", null);
    }

    void Join(Room room)
    {
        Room = room;
        Player = new PhotonPlayer(this, room, ++room.lastActor);
        room.players.Add(Player);
        Notify("OnJoinedRoom", null);
        foreach (PhotonPlayer other in room.players.ToArray())
            if (other != Player) other.peer.Notify("OnPhotonPlayerConnected", Player);
    }

    internal void Notify(string message, object argument)
    {
        if (isLocal) PhotonNetwork.Post(() => PhotonNetwork.SendMonoMessage(message, argument));
    }

    internal void Receive(byte eventCode, object content, int senderId)
    {
        Events.Add(new KeyValuePair<byte, object>(eventCode, content));
        if (isLocal) PhotonNetwork.Post(() =>
        {
            if (PhotonNetwork.OnEventCall != null) PhotonNetwork.OnEventCall(eventCode, content, senderId);
        });
    }
}

public class Room
{
    internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
    internal int lastActor;
    readonly string[] lobbyKeys;
    readonly string gameVersion;

    public string Name { get; private set; }
    public int MaxPlayers { get; private set; }
    public bool IsOpen { get; set; }
    public bool IsVisible { get; set; }
    public Hashtable CustomProperties { get; private set; }

    internal Room(string name, RoomOptions options, string gameVersion)
    {
        Name = name;
        MaxPlayers = options.MaxPlayers;
        IsOpen = true;
        IsVisible = true;
        CustomProperties = options.CustomRoomProperties != null ? PhotonServer.Copy(options.CustomRoomProperties) : new Hashtable();
        lobbyKeys = options.CustomRoomPropertiesForLobby ?? new string[0];
        this.gameVersion = gameVersion;
    }

    public int PlayerCount
    {
        get { return players.Count; }
    }

    public void SetCustomProperties(Hashtable propertiesToSet)
    {
        Hashtable changed = PhotonServer.Merge(CustomProperties, propertiesToSet);
        foreach (PhotonPlayer player in players.ToArray()) player.peer.Notify("OnPhotonCustomRoomPropertiesChanged", changed);
    }

    internal bool CanJoin(string version)
    {
        return version == gameVersion && IsOpen && (MaxPlayers == 0 || players.Count < MaxPlayers);
    }

    internal bool Lists(Hashtable expected)
    {
        if (expected == null) return true;
        foreach (KeyValuePair<object, object> entry in expected)
            if (Array.IndexOf(lobbyKeys, entry.Key as string) < 0 || !Equals(CustomProperties[entry.Key], entry.Value)) return false;
        return true;
    }
}

public class PhotonPlayer
{
    internal readonly PhotonPeer peer;
    readonly Room room;

    public int ID { get; private set; }
    public Hashtable CustomProperties { get; private set; }

    internal PhotonPlayer(PhotonPeer peer, Room room, int id)
    {
        this.peer = peer;
        this.room = room;
        ID = id;
        CustomProperties = new Hashtable();
    }

    public string UserId
    {
        get { return peer.UserId; }
    }

    public string NickName
    {
        get { return peer.NickName; }
    }

    public bool IsMasterClient
    {
        get { return room.players.Count > 0 && room.players[0] == this; }
    }

    public void SetCustomProperties(Hashtable propertiesToSet)
    {
        if (!room.players.Contains(this)) return;
        Hashtable changed = PhotonServer.Merge(CustomProperties, propertiesToSet);
        foreach (PhotonPlayer player in room.players.ToArray())
            player.peer.Notify("OnPhotonPlayerPropertiesChanged", new object[] { this, changed });
    }
}
