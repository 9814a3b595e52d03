/// <summary>
/// What a scene tells PvPGameFlowHandler.FireGameEvent.
/// </summary>
public enum PvPSyncDataCode
{
    LoadRoomCompleted,
    LoadGamePlayCompleted,
    GameDataChange
}
