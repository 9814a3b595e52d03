// The PvP verbs of "peer": other players as clients of the Photon stand-in, each under its name
// (its user id), going through a match as another copy of the game would: it joins with its player
// record (property "g"), marks its game loaded (property "d") once the master's level data has come
// and its game scene would be in (3 s later), and reports what its player does; as the master of a
// room it made (a chat challenge's), it closes the full room and sends the level data. POINTS are
// its rank points and SHIP its best ship (3 if not given).
//   peer join NAME [POINTS [SHIP]]        connects and joins an open room at random
//   peer code NAME CODE [POINTS [SHIP]]   connects and joins the room of that code
//   peer wave NAME WAVE [SECONDS]         reports its wave and the seconds spent in it
//   peer die NAME                         loses a life; the last one makes it defeated
//   peer quit NAME                        leaves the room
//   peer room NAME                        prints what its client sees: the room, each player's record
//   peer rank NAME [POINTS [SHIP]]        sends its score and profile to the game server
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AbiClientLib;
using AbiClientLib.Data;
using ExitGames.Client.Photon;
using UnityEngine;

public static partial class Peer
{
    static readonly Dictionary<string, PvpPeer> pvpPeers = new Dictionary<string, PvpPeer>();

    static partial void RegisterPvp()
    {
        Add("join", (args, output) => Run(args, 1, output, (p, a) => p.Join(null)));
        Add("code", (args, output) => Run(args, 2, output, (p, a) => p.Join(a[1])));
        Add("rank", (args, output) => Run(args, 1, output, (p, a) => p.Rank()));
        Add("wave", (args, output) => Run(args, 0, output, (p, a) => p.Wave(int.Parse(a[1]), a.Length > 2 ? int.Parse(a[2]) : 0)));
        Add("die", (args, output) => Run(args, 0, output, (p, a) => p.Die()));
        Add("quit", (args, output) => Run(args, 0, output, (p, a) => p.Quit()));
        Add("room", (args, output) => Run(args, 0, output, (p, a) => p.Room()));
    }

    /// <summary>
    /// Runs a verb for the player named first. Where from is above 0 the player is made if new, and
    /// the arguments from there on are its points and ship.
    /// </summary>
    static void Run(string args, int from, TextWriter output, Func<PvpPeer, string[], string> run)
    {
        var a = args.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0 || a.Length < from) { output.WriteLine("peer: a player's name first"); return; }
        if (from == 0 && !pvpPeers.ContainsKey(a[0])) { output.WriteLine("peer: no player " + a[0] + " (peer join NAME)"); return; }
        var peer = Pvp(a[0]);
        if (from > 0 && a.Length > from) peer.Set(int.Parse(a[from]), a.Length > from + 1 ? int.Parse(a[from + 1]) : 3);
        output.WriteLine("peer " + a[0] + ": " + run(peer, a));
    }

    /// <summary>The game of the player of that name, made if new; the chat peer's challenges play through it too.</summary>
    internal static PvpPeer Pvp(string name)
    {
        return pvpPeers.TryGetValue(name, out var peer) ? peer : pvpPeers[name] = PvpPeer.Make(name);
    }
}

/// <summary>One other player's game: its Photon client, its player record and its loading.</summary>
class PvpPeer : MonoBehaviour
{
    PhotonPeer client;
    PvPPlayerData data;
    int points, ship = 3;
    float levelAt, loadedAt;

    public static PvpPeer Make(string name)
    {
        var peer = new GameObject("Peer " + name).AddComponent<PvpPeer>();
        DontDestroyOnLoad(peer.gameObject);
        peer.client = PhotonServer.Connect(name, name, PvPConst.version);
        return peer;
    }

    public void Set(int points, int ship)
    {
        this.points = points;
        this.ship = ship;
    }

    /// <summary>Joins a room at random or by its code; with options, makes the room of that code, as CreateRoomWithCode does.</summary>
    public string Join(string code, RoomOptions create = null)
    {
        if (client.Room != null) return "already in room " + client.Room.Name;
        bool joined = create != null ? client.CreateRoom(code, create) : code != null ? client.JoinRoom(code)
            : client.JoinRandomRoom(new Hashtable { [PvPConst.KEY_ROOM_PASSWORD] = string.Empty }, 0);
        if (!joined) return "found no room to join";
        client.Events.Clear();
        levelAt = loadedAt = -1f;
        data = new PvPPlayerData { name = client.NickName, pvpPoint = points, cp = 5000, countryCode = "unknown", ownedShip = ship };
        data.life = client.Room.MaxPlayers == 2 ? 3 : 1;
        Publish();
        return "joined room " + client.Room.Name + " (" + client.Room.PlayerCount + "/" + client.Room.MaxPlayers + ")";
    }

    /// <summary>Its game scene is in 3 s after the level data came: on ship 1, it marks itself loaded.</summary>
    void Update()
    {
        if (client.Room != null && loadedAt < 0f) Master();
        if (client.Room == null || loadedAt >= 0f || !client.Events.Exists(e => e.Key == PvPGameFlowHandler.LEVEL_DATA_EVENT)) return;
        if (levelAt < 0f) levelAt = Time.realtimeSinceStartup;
        if (Time.realtimeSinceStartup - levelAt < PvPConst.DELAY_BEFORE_START_LOADING_GAME + 0.5f) return;
        loadedAt = Time.realtimeSinceStartup;
        data.ownedShip = 1;
        Publish();
        client.SetPlayerProperties(new Hashtable { [PvPConst.KEY_LOAD_COMPLETED] = true });
    }

    /// <summary>As the room's master, once the room is full with every record in: closes it and sends the level data (its combat power is in band 1).</summary>
    void Master()
    {
        var room = client.Room;
        if (!client.Player.IsMasterClient || room.PlayerCount < room.MaxPlayers || client.Events.Exists(e => e.Key == PvPGameFlowHandler.LEVEL_DATA_EVENT)
            || Array.Exists(client.PlayerList, p => p.CustomProperties[PvPConst.KEY_PLAYER_DATA] == null)) return;
        room.IsOpen = room.IsVisible = false;
        var level = new PvPLevelGenerator();
        level.CreateLevelData(CPRange.Range_1);
        client.RaiseEvent(PvPGameFlowHandler.LEVEL_DATA_EVENT, level.ToJsonString());
        client.Events.Add(new KeyValuePair<byte, object>(PvPGameFlowHandler.LEVEL_DATA_EVENT, level.ToJsonString()));
    }

    public string Wave(int wave, int seconds)
    {
        data.wave = wave;
        data.waveTime = seconds;
        Publish();
        return "at wave " + wave + ", " + seconds + " s";
    }

    public string Die()
    {
        data.life = Math.Max(0, data.life - 1);
        data.isDefeat = data.life == 0;
        Publish();
        return data.isDefeat ? "defeated" : data.life + " lives left";
    }

    public string Quit()
    {
        client.LeaveRoom();
        return "left";
    }

    public string Room()
    {
        var room = client.Room;
        if (room == null) return "in no room";
        var lines = new List<string> { "room " + room.Name + " " + room.PlayerCount + "/" + room.MaxPlayers + (room.IsOpen ? " open" : " closed") };
        var level = client.Events.Find(e => e.Key == PvPGameFlowHandler.LEVEL_DATA_EVENT).Value as string;
        if (level != null)
            lines.Add("bosses " + string.Join(" ", JsonFx.Json.JsonReader.Deserialize<PvPLevelData[]>(level).Where(w => w.B).Select(w => w.L + "-" + w.W)));
        foreach (var player in client.PlayerList)
        {
            var g = player.CustomProperties[PvPConst.KEY_PLAYER_DATA] as Hashtable;
            if (g == null) { lines.Add(player.NickName + ": no data"); continue; }
            var d = PvPPlayerData.Parse(g);
            lines.Add(d.name + ": " + d.pvpPoint + " points, ship " + d.ownedShip + " skin " + d.shipSkill + ", wave " + d.wave + ", " + d.waveTime + " s, "
                + d.life + " lives" + (d.isDefeat ? ", defeated" : "") + (true.Equals(player.CustomProperties[PvPConst.KEY_LOAD_COMPLETED]) ? ", loaded" : ""));
        }
        if (room.CustomProperties[PvPConst.KEY_WIN_PLAYER_DATA] is Hashtable win) lines.Add("winner " + PvPPlayerData.Parse(win).name);
        return string.Join(Environment.NewLine + "  ", lines);
    }

    /// <summary>What its ranking screen sends: its score record; and its profile, as its game keeps it on the server.</summary>
    public string Rank()
    {
        int level = RoomManager.GetLevelPvP(points);
        new UpdatePvPLeaderboardBehaviour().UpdateUserData(new PvPRankUser
        {
            id = "pvp-" + client.UserId, userId = client.UserId, nickname = client.NickName, pvpPoint = points,
            stars = (level - 1) % 3 + 1, badge = (PvPBadge)((level - 1) / 3 + 1)
        }, null);
        GameServer.SubmitProfile(new UserProfile
        {
            a = client.UserId, k = client.UserId, n = client.NickName, b = 30, c = 12, d = 30, e = 5000, h = ship - 1, pvpPoint = points,
            idCountry = "unknown", listSpaceShip = 1110000000, listMiniShip = 10000, listCard = 1100000000
        });
        return "sent " + points + " points";
    }

    /// <summary>Its record as player property "g"; its match time runs from the end of the start countdown.</summary>
    void Publish()
    {
        data.userId = client.UserId;
        if (loadedAt >= 0f) data.matchTime = Math.Max(0f, Time.realtimeSinceStartup - loadedAt - 3f);
        client.SetPlayerProperties(new Hashtable { [PvPConst.KEY_PLAYER_DATA] = PvPPlayerData.CreateData(data) });
    }
}
