/// <summary>
/// Where the players' data changed: in the waiting room or once the game scene is loading.
/// </summary>
public enum DataIn
{
    WaitingRoom,
    GamePlay
}
