/// <summary>
/// Room sizes of the PvP modes, as the win/loss keys (WinMulti2, WinMulti4) count them.
/// </summary>
public static class MAX_PLAYER
{
    public const int PVP2 = 2;
    public const int PVP4 = 4;
}
