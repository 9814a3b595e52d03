/*
 * Picks a bonus ship to drop, weighted toward ships the player has unlocked. GetRandomShip
 * rebuilds the candidates from mUnlockedShips on each call. It gives the weight of each locked
 * ship below the highest unlocked one to the unlocked ones, leaves out the current ship and draws
 * over the remaining total. The result becomes NoThing when that ship has already dropped as often
 * as the cap allows. The helpers share mSortedShipList, mOwnedShipList and mTotalPercent, so they
 * only work in the order GetRandomShip calls them.
 */
using System.Collections.Generic;
using UnityEngine;
using ABIPlugins;

public class RandomBonusManager
{
    public List<int> mUnlockedShips = new List<int>();
												
    private List<BonusShipInfo> mSortedShipList = new List<BonusShipInfo>();
    private List<BonusShipInfo> mOwnedShipList = new List<BonusShipInfo>();

    private float mTotalPercent;
    public RandomBonusManager(List<int> unlockedShips)
    {
        mUnlockedShips = unlockedShips;
    }

    /// <summary>
    /// Base weight by ship id - 1: 100 for ships 1-3, then 10 more per ship up to 170 for ship 10.
    /// </summary>
    private static float[] randomShipPercentages = { 100, 100, 100, 110, 120, 130, 140, 150, 160, 170 };

    public ShipType GetRandomShip(int currentShip)
    {
        mSortedShipList = GetSortedOwnedShipList();
        // Both resets are needed because the helpers below append to mOwnedShipList and add into
        // mTotalPercent instead of overwriting them.
        mOwnedShipList.Clear();
        mTotalPercent = 0;
        float totalNotOwnedShipPercent = GetTotalNotOwnedShipPercent(ref mOwnedShipList);

        RecalculateOwnedShipsPercentage(ref mOwnedShipList, totalNotOwnedShipPercent, currentShip);
        RemoveCurrentShipPercent(ref mOwnedShipList, currentShip);

        int randomShip = RandomShip();

        Debug.Log(CheckTwoTimeDropSpaceShip(randomShip));

        return CheckTwoTimeDropSpaceShip(randomShip);
    }

    ShipType CheckTwoTimeDropSpaceShip(int _index)
    {
        int turnSpaceShip = CrossAdsManager.Instance.Config.bonusShipLimitMax;
        
        if (turnSpaceShip < 2)
            turnSpaceShip = 2;

        // RandomShip returns -1 if nothing matched: no ship drops.
        if (_index == -1)
            return ShipType.NoThing;

        Debug.Log(GAMESTATE.turnDropSpaceShip[_index - 1] + "SpaceShip    " + _index);

        if (GAMESTATE.turnDropSpaceShip[_index - 1] >= turnSpaceShip)
        {
            Debug.Log("SpaceShip" + _index + " quá lượt rơi ");
            return ShipType.NoThing;
        }
        else
        {
            Debug.Log("SpaceShip" + _index + " được rơi ");
            return (ShipType)_index;
        }

    }

    /// <summary>
    /// Walks ids 10 down to 1 and skips each ship above the highest unlocked one, which goes first;
    /// every lower id follows, owned or not. Unlocked ids 1, 3 and 5 give 5, 4, 3, 2, 1 with 4 and
    /// 2 not owned, and nothing unlocked gives an empty list.
    /// </summary>
    private List<BonusShipInfo> GetSortedOwnedShipList()
    {
        List<BonusShipInfo> bonusShipInfo = new List<BonusShipInfo>();

        bool isSortedFirst = true;
        for (int shipIndex = 10; shipIndex >= 1; shipIndex--)
        {
            if (isSortedFirst)
            {
                if (mUnlockedShips[shipIndex - 1] == 1)
                {
                    BonusShipInfo unlockedShipInfo = new BonusShipInfo();
                    unlockedShipInfo.id = shipIndex;
                    unlockedShipInfo.percentBonus = GetShipPercentConfig(shipIndex - 1);
                    unlockedShipInfo.isOwned = true;
                    bonusShipInfo.Add(unlockedShipInfo);
                    isSortedFirst = false;
                }
            }
            else
            {
                BonusShipInfo shipInfo = new BonusShipInfo();
                shipInfo.id = shipIndex;
                shipInfo.percentBonus = GetShipPercentConfig(shipIndex - 1);
                shipInfo.isOwned = mUnlockedShips[shipIndex - 1] == 1 ? true : false;
                bonusShipInfo.Add(shipInfo);
            }
        }

        return bonusShipInfo;
    }

    private float GetShipPercentConfig(int shipIndex)
    {
        return randomShipPercentages[shipIndex];
    }

    /// <summary>
    /// For that example this returns 110 + 100 = 210 and collects ships 3 and 1; entry 0, the
    /// highest unlocked ship, is never collected here.
    /// </summary>
    private float GetTotalNotOwnedShipPercent(ref List<BonusShipInfo> ownedShipList)
    {
        float percentage = 0;
        int sortedShipListCount = mSortedShipList.Count;
        for (int i = 1; i <= sortedShipListCount; i++)
        {
            if (!mSortedShipList[i - 1].isOwned)
            {
                percentage += mSortedShipList[i - 1].percentBonus;
            }
            else
            {
                if (i != 1)
                {
                    ownedShipList.Add(mSortedShipList[i - 1]);
                }
            }
        }
        return percentage;
    }

    private void RecalculateOwnedShipsPercentage(ref List<BonusShipInfo> ownedShipList, float totalNotOwnedShipPercent, int currentShip)
    {
        for (int i = 0; i < ownedShipList.Count; i++)
        {
            // 210 shared by two ships adds 105 each, so ships 3 and 1 now weigh 205.
            ownedShipList[i].percentBonus = ownedShipList[i].percentBonus + (totalNotOwnedShipPercent / ownedShipList.Count);
        }

        // The highest unlocked ship joins last at its base weight, 120 for ship 5.
        ownedShipList.Add(mSortedShipList[0]);
    }

    /// <summary>
    /// With current ship 1 in that example, mTotalPercent becomes 205 + 120 = 325 and the list
    /// shrinks to 3, 5.
    /// </summary>
    private void RemoveCurrentShipPercent(ref List<BonusShipInfo> ownedShipList, int currentShip)
    {
        int currentShipIndex = -1;
        for (int i = 0; i < ownedShipList.Count; i++)
        {
            if (ownedShipList[i].id == currentShip)
            {
                currentShipIndex = i;
            }
            else
            {
                mTotalPercent += ownedShipList[i].percentBonus;
            }
        }

        if (currentShipIndex != -1)
        {
            ownedShipList.RemoveAt(currentShipIndex);
        }
    }

    private float GetTotalPercentFromStartToIndex(int index)
    {
        float percentage = 0;

        if (index != 0)
        {
            for (int i = 0; i < index; i++)
            {
                percentage += mOwnedShipList[i].percentBonus;
            }
        }

        return percentage;
    }

    private int RandomShip()
    {
        int randomShipIndex = -1;
        // This is the float overload of Range, so a total of 325 draws a value from 1 to 324.
        float randomValue = Random.Range(1, mTotalPercent - 1);

        for (int i = 1; i <= mOwnedShipList.Count; i++)
        {
            // Ship 3 covers 0-205 and ship 5 covers 205-325. The loop does not stop at a match, so
            // a value of exactly 205 gives ship 5.
            if ((randomValue >= GetTotalPercentFromStartToIndex(i - 1)) &&
                (randomValue <= GetTotalPercentFromStartToIndex(i)))
            {
                randomShipIndex = mOwnedShipList[i - 1].id;
            }

        }

        return randomShipIndex;
    }
}
