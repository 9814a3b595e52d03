/// <summary>The modes a match is played in, for analytics (the names are the event values).</summary>
public enum ModePlay
{
    Camgpaign,
    EndLess,
    BossMode,
    Event,
    SpecialMode,
    Tourmament,
    PvP2,
    PvP4
}
