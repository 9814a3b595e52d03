/// <summary>Flags of the running game.</summary>
public class GameContext : TSingleton<GameContext>
{
    /// <summary>A tutorial level is being played: no level data is loaded and no progress or reward counts.</summary>
    public bool isTutorial;

    /// <summary>Time.realtimeSinceStartup when a ship bonus last dropped.</summary>
    public float lastSpawShipTime;

    /// <summary>The global leaderboard comes from the game server (AbiClientLib) rather than Firebase.</summary>
    public bool usingAbiServerForGlobalLeaderboard = true;
}
