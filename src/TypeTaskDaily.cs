/// <summary>Daily quest ids of the PVP group that are named in code.</summary>
public enum TypeTaskDaily
{
    PLAY = 16,
    RANK_POINT = 17
}
