/// <summary>
/// What the level screen is told about a tournament: its number.
/// </summary>
public class UITourInfo
{
    public int tour;
}
