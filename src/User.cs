/// <summary>
/// A player's profile as the profile popup shows it: a user id, b best endless wave, c level,
/// d campaign stars, e combat power, f limit and g power upgrades of the best ship, h the best
/// ship (0-based), k Facebook id, n name; listSpaceShip (a digit a ship: 0 not owned, 1 default
/// skin, 2-4 skins 1-3), listMiniShip (a digit a drone) and listCard (a digit a card level).
/// </summary>
public class User
{
    public string a;
    public int b;
    public int c;
    public int d;
    public int e;
    public int f;
    public int g;
    public int h;
    public string k;
    public string n;
    public string idCountry;
    public long listCard;
    public int listMiniShip;
    public long listSpaceShip;
    public long timeSpan;
    public int vip;
    public int pvpPoint;
}
