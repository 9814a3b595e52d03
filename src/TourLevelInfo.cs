/// <summary>
/// One tournament round: the wave prefab's Resources path and the hp its enemies or its boss get.
/// </summary>
public class TourLevelInfo
{
    public string path;
    public float enemyHP;
    public float bossHP;

    public TourLevelInfo(string path, float enemyHP, float bossHP)
    {
        this.path = path;
        this.enemyHP = enemyHP;
        this.bossHP = bossHP;
    }
}
