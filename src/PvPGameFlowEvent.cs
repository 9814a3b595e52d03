/// <summary>
/// Steps and failures of a PvP match, sent by PvPGameFlowHandler to the room and game behaviours.
/// </summary>
public enum PvPGameFlowEvent
{
    LoadingWaitingRoom,
    AllPlayerJoinedRoomDone,
    StartLoadingGameScene,
    StartGame,
    StartGameFailed,
    WinGame,
    LoseGame,
    WaitOptLoadingTimeOut,
    LoadGamePlayFaildCauseTimeOut,
    WaitOptReplayTimeOut,
    ReplayFailedSomePlayerLeavedRoom,
    JoinRoomFailed,
    Disconnected,
    MatchEndedWhileInBackground
}
