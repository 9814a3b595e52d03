/// <summary>
/// Boss difficulty of a PvP boss wave; PvPLevelGenerator draws it with Random.Range from 1.
/// </summary>
public enum BossMode
{
    Easy = 1,
    Medium,
    Crazy
}
