/// <summary>
/// Tournament events sent to the game while it runs.
/// </summary>
public enum EventFireState
{
    StartReward
}
