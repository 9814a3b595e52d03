using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;

/// <summary>
/// Runs a PvP match over Photon. QuickPlay, CreateRoomWithCode and JoinRoomWithCode open the
/// waiting room; once it fires LoadRoomCompleted the room is joined (at random on the filter,
/// else made), the local PvPPlayerData is published as player property "g" and every join, leave
/// or change is told to the behaviours, local player first. A full room takes the stakes, the
/// master sends the level data, and 3 s later the game scene loads; when every player has loaded,
/// a countdown starts the match. Each client judges its own result from the shared data: the last
/// wave, a lead of several waves, defeats with the death countdown and the match clock; a win is
/// posted as room property "m" and an opponent's valid win makes the local player lose.
/// </summary>
public class PvPGameFlowHandler : TSingleton<PvPGameFlowHandler>
{
    /// <summary>
    /// Event code of the level data (JSON) that the master sends to the others.
    /// </summary>
    public const byte LEVEL_DATA_EVENT = 1;
    private const int START_COUNTDOWN_SECONDS = 3;

    private readonly List<PvPRoomMonoBehaviour> roomBehaviours = new List<PvPRoomMonoBehaviour>();
    private readonly List<PvPGameMonoBehaviour> gameBehaviours = new List<PvPGameMonoBehaviour>();
    private PhotonCallbacks callbacks;
    private Action pendingJoin;
    private Action onLeft;
    private bool isRoomSceneReady;
    private bool isReplay;

    private List<int> slots;
    private PvPPlayerData localData;
    private string levelData;
    private bool isFull, isStakeTaken, isLoadingStarted, isLoaded, isCountingDown, isStarted, isEnded;
    private float loadingStartTime, startTime;
    private int leaderIndex;
    private CountDownClock phaseClock, matchClock, deathClock;

    public PvPGameConfig Config { get; private set; }

    public PvPGameFlowHandler()
    {
        Config = new PvPGameConfig();
        PhotonNetwork.OnEventCall += OnEvent;
    }

    public void Register(PvPRoomMonoBehaviour behaviour)
    {
        if (!roomBehaviours.Contains(behaviour)) roomBehaviours.Add(behaviour);
    }

    public void Unregister(PvPRoomMonoBehaviour behaviour)
    {
        roomBehaviours.Remove(behaviour);
    }

    public void Register(PvPGameMonoBehaviour behaviour)
    {
        if (!gameBehaviours.Contains(behaviour)) gameBehaviours.Add(behaviour);
    }

    public void Unregister(PvPGameMonoBehaviour behaviour)
    {
        gameBehaviours.Remove(behaviour);
    }

    public void Connect()
    {
        if (callbacks == null)
        {
            GameObject callbackObject = new GameObject("[PvPGameFlowHandler]");
            UnityEngine.Object.DontDestroyOnLoad(callbackObject);
            callbacks = callbackObject.AddComponent<PhotonCallbacks>();
        }
        if (!PhotonNetwork.connected)
        {
            PhotonNetwork.ConnectUsingSettings(PvPConst.version);
        }
    }

    public void QuickPlay(PvPGameConfig config)
    {
        config.roomFilterIndex = 0;
        OpenWaitingRoom(config, JoinRandomRoom);
    }

    /// <summary>
    /// Leaves the room and looks for another match with the same stake; an opponent must then come
    /// within the replay timeout. Like the other ways in, it opens the waiting room first and joins
    /// once that fires LoadRoomCompleted.
    /// </summary>
    public void QuickPlayOther()
    {
        QuickPlay(Config);
        isReplay = true;
    }

    public void CreateRoomWithCode(PvPGameConfig config)
    {
        OpenWaitingRoom(config, () => PhotonNetwork.CreateRoom(config.password, RoomOptions(config.password), TypedLobby.Default));
    }

    public void JoinRoomWithCode(PvPGameConfig config)
    {
        OpenWaitingRoom(config, () => PhotonNetwork.JoinRoom(config.password));
    }

    /// <summary>
    /// Leaves the room (a stake taken for a match that has not started is given back), then runs
    /// onLeft; at once when not in a room.
    /// </summary>
    public void LeaveRoom(Action onLeft)
    {
        pendingJoin = null;
        Refund();
        ResetMatch();
        if (PhotonNetwork.inRoom)
        {
            this.onLeft = onLeft;
            PhotonNetwork.LeaveRoom();
        }
        else if (onLeft != null)
        {
            onLeft();
        }
    }

    public void FireGameEvent(PvPSyncDataCode code, object data)
    {
        switch (code)
        {
            case PvPSyncDataCode.LoadRoomCompleted:
                isRoomSceneReady = true;
                TryJoin();
                break;
            case PvPSyncDataCode.LoadGamePlayCompleted:
                OnGamePlayLoaded();
                break;
            case PvPSyncDataCode.GameDataChange:
                Publish(data as PvPPlayerData);
                break;
        }
    }

    private void OpenWaitingRoom(PvPGameConfig config, Action join)
    {
        LeaveRoom(null);
        Config = config;
        isReplay = false;
        isRoomSceneReady = false;
        pendingJoin = join;
        Connect();
        Fire(PvPGameFlowEvent.LoadingWaitingRoom);
    }

    private void TryJoin()
    {
        if (!isRoomSceneReady || pendingJoin == null || !PhotonNetwork.connected)
        {
            return;
        }
        Action join = pendingJoin;
        pendingJoin = null;
        join();
    }

    private void JoinRandomRoom()
    {
        PhotonNetwork.JoinRandomRoom(RoomProperties(Config.roomFilterIndex, string.Empty), (byte)Config.maxPlayer);
    }

    /// <summary>
    /// The lobby properties: "a" the filter at that index (a string, empty without filters) and
    /// "b" the password (empty for matchmaking).
    /// </summary>
    private Hashtable RoomProperties(int filterIndex, string password)
    {
        string filter = Config.roomFilters != null && filterIndex < Config.roomFilters.Length ? Config.roomFilters[filterIndex].ToString() : string.Empty;
        Hashtable properties = new Hashtable();
        properties[PvPConst.KEY_ROOM_FILTER] = filter;
        properties[PvPConst.KEY_ROOM_PASSWORD] = password ?? string.Empty;
        return properties;
    }

    private RoomOptions RoomOptions(string password)
    {
        RoomOptions options = new RoomOptions();
        options.MaxPlayers = (byte)Config.maxPlayer;
        options.CustomRoomProperties = RoomProperties(0, password);
        options.CustomRoomPropertiesForLobby = new string[] { PvPConst.KEY_ROOM_FILTER, PvPConst.KEY_ROOM_PASSWORD };
        return options;
    }

    private void OnRandomJoinFailed()
    {
        Config.roomFilterIndex++;
        if (Config.roomFilters != null && Config.roomFilterIndex < Config.roomFilters.Length)
        {
            JoinRandomRoom();
            return;
        }
        Config.roomFilterIndex = 0;
        PhotonNetwork.CreateRoom(null, RoomOptions(string.Empty), TypedLobby.Default);
    }

    private void OnJoinedRoom()
    {
        ResetMatch();
        slots = new List<int> { PhotonNetwork.player.ID };
        PvPRoomMonoBehaviour room = LastRoomBehaviour();
        Publish(room != null ? room.InitLocalPlayerData() : new PvPPlayerData());
        if (isReplay)
        {
            phaseClock = StartClock(PvPConst.OPPONENT_WAIT_REPLAY_TIME_OUT, null, () =>
            {
                phaseClock = null;
                Fire(PvPGameFlowEvent.WaitOptReplayTimeOut);
            });
        }
        OnPlayersChanged();
    }

    private void OnLeftRoom()
    {
        Action callback = onLeft;
        onLeft = null;
        if (callback != null)
        {
            callback();
        }
    }

    private void OnDisconnected()
    {
        pendingJoin = null;
        Refund();
        ResetMatch();
        Fire(PvPGameFlowEvent.Disconnected);
    }

    private void OnPlayerLeft()
    {
        OnPlayersChanged();
        if (isFull && !isStarted && !isEnded && PhotonNetwork.inRoom)
        {
            Fail(isLoadingStarted ? PvPGameFlowEvent.StartGameFailed : PvPGameFlowEvent.ReplayFailedSomePlayerLeavedRoom);
        }
    }

    private void OnPlayersChanged()
    {
        if (!PhotonNetwork.inRoom || slots == null)
        {
            return;
        }
        if (!isFull)
        {
            slots.RemoveAll(id => FindPlayer(id) == null);
        }
        foreach (PhotonPlayer player in PhotonNetwork.playerList)
        {
            if (!slots.Contains(player.ID)) slots.Add(player.ID);
        }
        PvPPlayerData[] playerDatas = PlayerDatas();
        DataIn place = isLoadingStarted ? DataIn.GamePlay : DataIn.WaitingRoom;
        foreach (PvPRoomMonoBehaviour room in RoomBehaviours()) room.OnSomePlayerDataChangeEvent(playerDatas, place);
        foreach (PvPGameMonoBehaviour game in GameBehaviours()) game.OnSomePlayerDataChangeEvent(playerDatas, place);
        CheckFull(playerDatas);
        CheckAllLoaded();
        Judge();
    }

    private void OnRoomPropertiesChanged(Hashtable changed)
    {
        PvPGameMonoBehaviour game = LastGameBehaviour();
        Hashtable win = changed[PvPConst.KEY_WIN_PLAYER_DATA] as Hashtable;
        if (win != null && isStarted && !isEnded && game != null)
        {
            PvPPlayerData winner = PvPPlayerData.Parse(win);
            localData.matchTime = MatchTime();
            if (winner.userId != localData.userId && game.IsValidOpponentWinResult(winner, localData))
            {
                Lose();
                return;
            }
        }
        Judge();
    }

    private void OnEvent(byte eventCode, object content, int senderId)
    {
        if (eventCode != LEVEL_DATA_EVENT || slots == null)
        {
            return;
        }
        levelData = content as string ?? string.Empty;
        foreach (PvPRoomMonoBehaviour room in RoomBehaviours()) room.OnReceivedSyncLevelDataEvent(levelData);
        ScheduleLoading();
    }

    /// <summary>
    /// A room with all its players and their data is locked: the stake is taken and the master
    /// closes the room and sends the level data.
    /// </summary>
    private void CheckFull(PvPPlayerData[] playerDatas)
    {
        if (isFull || PhotonNetwork.room.PlayerCount < PhotonNetwork.room.MaxPlayers || Array.IndexOf(playerDatas, null) >= 0)
        {
            return;
        }
        isFull = true;
        StopClock(ref phaseClock);
        isStakeTaken = true;
        Bet(-Config.bet);
        Fire(PvPGameFlowEvent.AllPlayerJoinedRoomDone);
        if (!isFull)
        {
            return;
        }
        if (PhotonNetwork.isMasterClient)
        {
            PhotonNetwork.room.IsOpen = false;
            PhotonNetwork.room.IsVisible = false;
            PvPRoomMonoBehaviour room = LastRoomBehaviour();
            levelData = room != null ? room.CreateLevelData() : string.Empty;
            PhotonNetwork.RaiseEvent(LEVEL_DATA_EVENT, levelData, true, null);
        }
        ScheduleLoading();
    }

    private void ScheduleLoading()
    {
        if (!isFull || levelData == null || isLoadingStarted || phaseClock != null || isEnded)
        {
            return;
        }
        phaseClock = StartClock(PvPConst.DELAY_BEFORE_START_LOADING_GAME, null, () =>
        {
            phaseClock = null;
            isLoadingStarted = true;
            loadingStartTime = Time.realtimeSinceStartup;
            Fire(PvPGameFlowEvent.StartLoadingGameScene);
        });
    }

    private void OnGamePlayLoaded()
    {
        if (!isLoadingStarted || isLoaded)
        {
            return;
        }
        isLoaded = true;
        if (isEnded)
        {
            Fire(PvPGameFlowEvent.StartGameFailed);
            return;
        }
        if (Time.realtimeSinceStartup - loadingStartTime > PvPConst.OPPONENT_WAIT_LOADING_TIME_OUT)
        {
            Fail(PvPGameFlowEvent.LoadGamePlayFaildCauseTimeOut);
            return;
        }
        Hashtable loaded = new Hashtable();
        loaded[PvPConst.KEY_LOAD_COMPLETED] = true;
        PhotonNetwork.player.SetCustomProperties(loaded);
        phaseClock = StartClock(PvPConst.OPPONENT_WAIT_LOADING_TIME_OUT, null, () =>
        {
            phaseClock = null;
            Fail(PvPGameFlowEvent.WaitOptLoadingTimeOut);
        });
    }

    private void CheckAllLoaded()
    {
        if (!isLoaded || isCountingDown || isEnded)
        {
            return;
        }
        foreach (int id in slots)
        {
            PhotonPlayer player = FindPlayer(id);
            if (player == null || !true.Equals(player.CustomProperties[PvPConst.KEY_LOAD_COMPLETED])) return;
        }
        isCountingDown = true;
        StopClock(ref phaseClock);
        phaseClock = StartClock(START_COUNTDOWN_SECONDS, seconds =>
        {
            foreach (PvPGameMonoBehaviour game in GameBehaviours()) game.OnCountDownTickEvent(seconds.ToString());
        }, () =>
        {
            phaseClock = null;
            StartGame();
        });
    }

    private void StartGame()
    {
        isStarted = true;
        startTime = Time.realtimeSinceStartup;
        foreach (PvPGameMonoBehaviour game in GameBehaviours()) game.OnCountDownTickEvent(string.Empty);
        Fire(PvPGameFlowEvent.StartGame);
        if (!isStarted)
        {
            return;
        }
        matchClock = CountDownClock.CreateClockInstance(true);
        matchClock.StartCountdown(0, PvPConst.TOTAL_MATCH_TIME_IN_MINUTES, 0, time =>
        {
            foreach (PvPGameMonoBehaviour game in GameBehaviours()) game.OnCountDownEndMatchTickEvent(time);
        }, () =>
        {
            matchClock = null;
            Finish();
        });
        Judge();
    }

    /// <summary>
    /// Publishes the local player's data; during the match it carries the match time, and no
    /// life left makes it a defeat, posted as the room's best defeat ("h") when it is one.
    /// </summary>
    private void Publish(PvPPlayerData data)
    {
        if (data == null || !PhotonNetwork.inRoom)
        {
            return;
        }
        localData = data;
        data.userId = PhotonNetwork.player.UserId;
        PhotonNetwork.playerName = data.name;
        bool isPlaying = isStarted && !isEnded;
        if (isPlaying)
        {
            data.matchTime = MatchTime();
            data.isDefeat |= data.life <= 0;
        }
        Hashtable properties = new Hashtable();
        properties[PvPConst.KEY_PLAYER_DATA] = PvPPlayerData.CreateData(data);
        PhotonNetwork.player.SetCustomProperties(properties);

        PvPGameMonoBehaviour game = LastGameBehaviour();
        if (isPlaying && data.isDefeat && game != null)
        {
            Hashtable best = PhotonNetwork.room.CustomProperties[PvPConst.KEY_HIGHEST_DEATH_PLAYER_DATA] as Hashtable;
            if (best == null || game.IsFirstHigherSecondResult(data, PvPPlayerData.Parse(best)))
            {
                Hashtable death = new Hashtable();
                death[PvPConst.KEY_HIGHEST_DEATH_PLAYER_DATA] = PvPPlayerData.CreateData(data);
                PhotonNetwork.room.SetCustomProperties(death);
            }
        }
    }

    /// <summary>
    /// The local player's result so far: the last wave wins; behind a leader by the wave gap, or
    /// defeated and passed, loses; ahead of every opponent that is defeated or behind by the gap
    /// wins; with the local player or every opponent defeated, the death countdown decides.
    /// </summary>
    private void Judge()
    {
        PvPGameMonoBehaviour game = LastGameBehaviour();
        if (!isStarted || isEnded || game == null || localData == null)
        {
            return;
        }
        UpdateLeader(game);
        if (localData.wave >= PvPLevelGenerator.TARGET_MAX_WAVE)
        {
            Win(WinReason.WinOnReachTarget);
            return;
        }
        bool isAllDefeated = true;
        bool isAheadOfAll = true;
        foreach (PvPPlayerData opponent in Opponents())
        {
            if (game.IsLoseSoFarCompareWithLeader(localData, opponent) || (localData.isDefeat && game.IsFirstHigherSecondResult(opponent, localData)))
            {
                Lose();
                return;
            }
            isAllDefeated &= opponent.isDefeat;
            isAheadOfAll &= (opponent.isDefeat && game.IsFirstHigherSecondResult(localData, opponent)) || game.IsLoseSoFarCompareWithLeader(opponent, localData);
        }
        if (isAheadOfAll)
        {
            Win(WinReason.WinOnCountdown);
            return;
        }
        if ((localData.isDefeat || isAllDefeated) && deathClock == null)
        {
            deathClock = StartClock(PvPConst.COUNT_DOWN_ON_DEATH, seconds =>
            {
                foreach (PvPGameMonoBehaviour each in GameBehaviours()) each.OnCountDownEndingMatchTickEvent(seconds.ToString());
            }, () =>
            {
                deathClock = null;
                Finish();
            });
        }
    }

    /// <summary>
    /// When the match clock or the death countdown ends: the local player wins unless an
    /// opponent's result is higher.
    /// </summary>
    private void Finish()
    {
        PvPGameMonoBehaviour game = LastGameBehaviour();
        if (!isStarted || isEnded || game == null)
        {
            return;
        }
        foreach (PvPPlayerData opponent in Opponents())
        {
            if (game.IsFirstHigherSecondResult(opponent, localData))
            {
                Lose();
                return;
            }
        }
        Win(WinReason.WinOnCountdown);
    }

    private void Win(WinReason reason)
    {
        localData.winReason = reason;
        Publish(localData);
        Hashtable win = new Hashtable();
        win[PvPConst.KEY_WIN_PLAYER_DATA] = PvPPlayerData.CreateData(localData);
        PhotonNetwork.room.SetCustomProperties(win);
        End(PvPGameFlowEvent.WinGame);
    }

    private void Lose()
    {
        Publish(localData);
        End(PvPGameFlowEvent.LoseGame);
    }

    private void End(PvPGameFlowEvent result)
    {
        isEnded = true;
        StopClock(ref matchClock);
        StopClock(ref deathClock);
        Fire(result);
    }

    /// <summary>
    /// A match that cannot start: the stake is given back and the behaviours are told why.
    /// </summary>
    private void Fail(PvPGameFlowEvent reason)
    {
        Refund();
        isEnded = true;
        StopClock(ref phaseClock);
        Fire(reason);
    }

    private void Refund()
    {
        if (isStakeTaken && !isStarted)
        {
            isStakeTaken = false;
            Bet(Config.bet);
        }
    }

    private void Bet(int amount)
    {
        foreach (PvPRoomMonoBehaviour room in RoomBehaviours()) room.OnSubOrAddBetEvent(amount, Config.betType);
        foreach (PvPGameMonoBehaviour game in GameBehaviours()) game.OnSubOrAddBetEvent(amount, Config.betType);
    }

    private void UpdateLeader(PvPGameMonoBehaviour game)
    {
        PvPPlayerData[] playerDatas = PlayerDatas();
        int leader = 0;
        for (int i = 1; i < playerDatas.Length; i++)
        {
            if (playerDatas[i] != null && (playerDatas[leader] == null || game.IsFirstHigherSecondResult(playerDatas[i], playerDatas[leader]))) leader = i;
        }
        if (leader != leaderIndex)
        {
            leaderIndex = leader;
            foreach (PvPGameMonoBehaviour each in GameBehaviours()) each.OnChangeLeaderEvent(leader);
        }
    }

    /// <summary>
    /// The opponents in the room with their data, and the room's best defeat when its player has
    /// left.
    /// </summary>
    private List<PvPPlayerData> Opponents()
    {
        List<PvPPlayerData> opponents = new List<PvPPlayerData>();
        foreach (int id in slots)
        {
            PvPPlayerData data = id != PhotonNetwork.player.ID ? DataOf(FindPlayer(id)) : null;
            if (data != null) opponents.Add(data);
        }
        Hashtable best = PhotonNetwork.room.CustomProperties[PvPConst.KEY_HIGHEST_DEATH_PLAYER_DATA] as Hashtable;
        if (best != null)
        {
            PvPPlayerData dead = PvPPlayerData.Parse(best);
            if (dead.userId != localData.userId && !opponents.Exists(data => data.userId == dead.userId)) opponents.Add(dead);
        }
        return opponents;
    }

    /// <summary>
    /// One entry a place of the room, local player first, then in joining order; null where no
    /// player or no data is.
    /// </summary>
    private PvPPlayerData[] PlayerDatas()
    {
        PvPPlayerData[] playerDatas = new PvPPlayerData[Math.Max(PhotonNetwork.room.MaxPlayers, slots.Count)];
        for (int i = 0; i < slots.Count; i++)
        {
            playerDatas[i] = DataOf(FindPlayer(slots[i]));
        }
        return playerDatas;
    }

    private static PvPPlayerData DataOf(PhotonPlayer player)
    {
        Hashtable properties = player != null ? player.CustomProperties[PvPConst.KEY_PLAYER_DATA] as Hashtable : null;
        if (properties == null)
        {
            return null;
        }
        PvPPlayerData data = PvPPlayerData.Parse(properties);
        data.userId = player.UserId;
        return data;
    }

    private static PhotonPlayer FindPlayer(int id)
    {
        return Array.Find(PhotonNetwork.playerList, player => player.ID == id);
    }

    private float MatchTime()
    {
        return isStarted ? Time.realtimeSinceStartup - startTime : 0f;
    }

    private void ResetMatch()
    {
        StopClock(ref phaseClock);
        StopClock(ref matchClock);
        StopClock(ref deathClock);
        slots = null;
        localData = null;
        levelData = null;
        isFull = isStakeTaken = isLoadingStarted = isLoaded = isCountingDown = isStarted = isEnded = false;
        leaderIndex = -1;
    }

    private void Fire(PvPGameFlowEvent eventType)
    {
        foreach (PvPRoomMonoBehaviour room in RoomBehaviours()) room.OnGameFlowEvent(eventType);
        foreach (PvPGameMonoBehaviour game in GameBehaviours()) game.OnGameFlowEvent(eventType);
    }

    private PvPRoomMonoBehaviour[] RoomBehaviours()
    {
        roomBehaviours.RemoveAll(behaviour => behaviour == null);
        return roomBehaviours.ToArray();
    }

    private PvPGameMonoBehaviour[] GameBehaviours()
    {
        gameBehaviours.RemoveAll(behaviour => behaviour == null);
        return gameBehaviours.ToArray();
    }

    private PvPRoomMonoBehaviour LastRoomBehaviour()
    {
        PvPRoomMonoBehaviour[] rooms = RoomBehaviours();
        return rooms.Length > 0 ? rooms[rooms.Length - 1] : null;
    }

    private PvPGameMonoBehaviour LastGameBehaviour()
    {
        PvPGameMonoBehaviour[] games = GameBehaviours();
        return games.Length > 0 ? games[games.Length - 1] : null;
    }

    /// <summary>
    /// A clock kept across scenes; the tick gets the seconds left.
    /// </summary>
    private static CountDownClock StartClock(int seconds, Action<int> tick, Action timeout)
    {
        CountDownClock clock = CountDownClock.CreateClockInstance(true);
        clock.StartCountdown(0, 0, seconds, text =>
        {
            if (tick != null) tick(clock.RemainSeconds);
        }, timeout);
        return clock;
    }

    private static void StopClock(ref CountDownClock clock)
    {
        if (clock != null)
        {
            clock.StopCountdown();
        }
        clock = null;
    }

    /// <summary>
    /// Receives PUN's callbacks, sent by name to the MonoBehaviours, for the handler.
    /// </summary>
    private class PhotonCallbacks : MonoBehaviour
    {
        void OnConnectedToMaster() { Instance.TryJoin(); }
        void OnJoinedRoom() { Instance.OnJoinedRoom(); }
        void OnPhotonRandomJoinFailed(object[] codeAndMsg) { Instance.OnRandomJoinFailed(); }
        void OnPhotonCreateRoomFailed(object[] codeAndMsg) { Instance.Fire(PvPGameFlowEvent.JoinRoomFailed); }
        void OnPhotonJoinRoomFailed(object[] codeAndMsg) { Instance.Fire(PvPGameFlowEvent.JoinRoomFailed); }
        void OnLeftRoom() { Instance.OnLeftRoom(); }
        void OnDisconnectedFromPhoton() { Instance.OnDisconnected(); }
        void OnPhotonPlayerConnected(PhotonPlayer player) { Instance.OnPlayersChanged(); }
        void OnPhotonPlayerDisconnected(PhotonPlayer player) { Instance.OnPlayerLeft(); }
        void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps) { Instance.OnPlayersChanged(); }
        void OnPhotonCustomRoomPropertiesChanged(Hashtable propertiesThatChanged) { Instance.OnRoomPropertiesChanged(propertiesThatChanged); }
    }
}
