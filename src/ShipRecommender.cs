using UnityEngine;

/// <summary>
/// The ship to recommend after a campaign loss: the next ship above the best one owned, once per
/// level; none after a win, when the run started with a chosen ship or when all ships are owned.
/// </summary>
public class ShipRecommender
{
    public ShipType GetRecommendShip(int level, GameMode mode, int startShip, bool isWin)
    {
        if (isWin || startShip != 0 || level == ItemManager.levelShowRecommend)
        {
            return ShipType.NoThing;
        }
        int best = 1;
        for (int i = 2; i <= 10; i++)
        {
            if (PlayerPrefs.GetInt(UpgradeWP.GetSpaceShipPrefs(i), 0) == 1)
            {
                best = i;
            }
        }
        if (best == 10)
        {
            return ShipType.NoThing;
        }
        ItemManager.levelShowRecommend = level;
        return (ShipType)(best + 1);
    }
}
