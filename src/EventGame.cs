/// <summary>A row of an event leaderboard: rank a, name b, Facebook id c, level d, event coins e.</summary>
public class EventGame
{
    public int a;
    public string b;
    public string c;
    public int d;
    public int e;

    public EventGame(int rank, string name, string id, int level, int coin)
    {
        a = rank;
        b = name;
        c = id;
        d = level;
        e = coin;
    }
}
