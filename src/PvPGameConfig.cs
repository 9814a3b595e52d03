/// <summary>
/// Settings a PvP match is requested with: the stake and its currency, room filters, password and
/// player capacity.
/// </summary>
public class PvPGameConfig
{
    public int bet;
    public BetType betType;
    public int[] roomFilters;
    public int roomFilterIndex;
    public string password;
    public int maxPlayer;
}
