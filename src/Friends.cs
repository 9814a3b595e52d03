/// <summary>A Facebook friend's game record, as the friend profile shows it.</summary>
public class Friends
{
    public string id;
    public string name;
    public int highWaveEndless;
    public int level;
    public int bestSpaceship;
    public int limit;
    public int power;
    public int combatPower;
}
