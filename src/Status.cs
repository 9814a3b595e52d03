/// <summary>A PvP player's state as kept in the room's player properties.</summary>
public enum Status
{
}
