/// <summary>A saved game found in the player's cloud account, offered for restore after a reinstall.</summary>
public class SyncData
{
}
