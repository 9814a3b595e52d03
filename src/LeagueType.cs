/// <summary>
/// Declares no named values, so a LeagueType holds only cast integers and defaults to 0.
/// </summary>
public enum LeagueType
{
}
