/// <summary>The currency a PvP stake is paid in.</summary>
public enum BetType
{
    Gold,
    Crystal
}
