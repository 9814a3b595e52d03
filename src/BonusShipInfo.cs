/// <summary>A ship in the bonus-ship draw: its number, its weight, and whether the player owns it.</summary>
public class BonusShipInfo
{
    public int id;
    public float percentBonus;
    public bool isOwned;
}
