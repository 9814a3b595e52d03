using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's combat power (CP) from what is owned: each ship's power and limit upgrades, each
/// drone's level and each card's level; and the PvP league (CPRange) that CP falls in.
/// </summary>
public class CombatPowerManager
{
    /// <summary>The card keys, in the order of the card screen; each holds the card's level 0-4.</summary>
    public static readonly string[] Cards =
    {
        "CardSheildTime", "CardTimeSuper", "CardDamage", "CardPower", "CardSnowBullet",
        "CardSnowEnemy", "CardBombDamage", "CardDroneTime", "CardQuestDrop"
    };

    static readonly int[] startPower = { 10, 11, 11, 12, 12, 13, 14, 15, 16, 17 };

    public int CalculateTotalCP()
    {
        int cp = 0;
        for (int ship = 1; ship <= 10; ship++)
        {
            if (PlayerPrefs.GetInt(UpgradeWP.GetSpaceShipPrefs(ship), 0) != 1) continue;
            int power = startPower[ship - 1] + PlayerPrefs.GetInt("PowerUpShip" + ship, 0);
            int limit = 10 + PlayerPrefs.GetInt("LimitPower" + ship, 0);
            cp += power * limit * 100;
        }
        for (int drone = 1; drone <= 5; drone++)
        {
            if (PlayerPrefs.GetInt("MiniShip" + drone, 0) == 1)
                cp += 1000 * (1 + PlayerPrefs.GetInt("PowerMiniShip" + drone, 0));
        }
        foreach (string card in Cards)
            cp += 1000 * PlayerPrefs.GetInt(card, 0);
        return cp;
    }

    /// <summary>
    /// The league of the player's CP: 1 plus the number of the ascending bounds it reaches (at
    /// most Range_6); with no bounds every CP is in league 1.
    /// </summary>
    public int GetPvPRangeByCombat(float[] bounds)
    {
        if (bounds == null) return (int)CPRange.Range_1;
        int cp = CalculateTotalCP();
        int range = (int)CPRange.Range_1;
        foreach (float bound in bounds)
        {
            if (cp >= bound) range++;
        }
        return Mathf.Min(range, (int)CPRange.Range_6);
    }

    /// <summary>The leagues to look for a room in, in order: the player's own, then the one below and the one above.</summary>
    public int[] GetDevideCPRange(float[] bounds, int range)
    {
        int top = Mathf.Min(bounds.Length + 1, (int)CPRange.Range_6);
        List<int> leagues = new List<int> { range };
        if (range - 1 >= (int)CPRange.Range_1) leagues.Add(range - 1);
        if (range + 1 <= top) leagues.Add(range + 1);
        return leagues.ToArray();
    }
}
