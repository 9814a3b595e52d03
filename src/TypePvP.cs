/// <summary>The PvP match sizes, for analytics (the names start the event names).</summary>
public enum TypePvP
{
    PVP2,
    PVP4
}
