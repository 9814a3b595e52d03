using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A bonus from the "Bonus" pool: it falls at speed until the player's ship (tag "Player") picks
/// it up. Its kind: a ship type 0..9 changes the ship to it, REVIVAL raises the gun one level,
/// POWER_UP raises it to the top, SUPER_POWER turns on super mode for 5 seconds plus the card's.
/// </summary>
public class BonusController : MonoBehaviour
{
    public float speed = 2f;
    int type;

    public static int GetRandomType(int typeBull, int levelBull, float minDropBonusDuration)
    {
        return GetRandomType(typeBull, levelBull, minDropBonusDuration, 50);
    }

    public static int GetRandomTypeForStone(int typeBull, int levelBull, float minDropBonusDuration)
    {
        return GetRandomType(typeBull, levelBull, minDropBonusDuration, 25);
    }

    /// <summary>
    /// Once minDropBonusDuration seconds have passed since the last ship drop, another owned ship
    /// with a chance of shipPercent (RandomBonusManager's pick, under its per-match limit); else the
    /// power item while the gun is below its top level; else -1, no drop.
    /// </summary>
    static int GetRandomType(int typeBull, int levelBull, float minDropBonusDuration, int shipPercent)
    {
        if (Time.realtimeSinceStartup - TSingleton<GameContext>.Instance.lastSpawShipTime >= minDropBonusDuration
            && Random.Range(0, 100) < shipPercent)
        {
            List<int> unlockedShips = new List<int>();
            bool otherShip = false;
            for (int i = 1; i <= 10; i++)
            {
                int unlocked = PlayerPrefs.GetInt(UpgradeWP.GetSpaceShipPrefs(i), 0);
                unlockedShips.Add(unlocked);
                otherShip |= unlocked == 1 && i != typeBull + 1;
            }
            if (otherShip)
            {
                ShipType ship = new RandomBonusManager(unlockedShips).GetRandomShip(typeBull + 1);
                if (ship != ShipType.NoThing)
                {
                    return (int)ship - 1;
                }
            }
        }
        if (levelBull < Player.Instance.GetMaxPower(typeBull))
        {
            return (int)TypeSpaceShip.REVIVAL;
        }
        return -1;
    }

    /// <summary>A ship kind counts as a drop of that ship in this match.</summary>
    public void SetType(int type)
    {
        this.type = type;
        if (type < (int)TypeSpaceShip.POWER_UP)
        {
            GAMESTATE.turnDropSpaceShip[type]++;
        }
    }

    public void SuperPower()
    {
        SetType((int)TypeSpaceShip.SUPER_POWER);
    }

    void Update()
    {
        transform.Translate(Vector3.down * speed * Time.deltaTime);
        if (transform.position.y < -10f)
        {
            PoolUtils.Despawn(transform);
        }
    }

    void OnTriggerEnter2D(Collider2D c)
    {
        if (!c.CompareTag("Player"))
        {
            return;
        }
        Player player = Player.Instance;
        PlayerController gun = PlayerController.Instance;
        if (type == (int)TypeSpaceShip.SUPER_POWER)
        {
            gun.super = true;
            gun.superTime = 5f + PlayerPrefs.GetInt("CardTimeSuper", 1);
        }
        else if (type == (int)TypeSpaceShip.POWER_UP)
        {
            player.SetShip(gun.typeBull, player.GetMaxPower(gun.typeBull));
        }
        else if (type == (int)TypeSpaceShip.REVIVAL)
        {
            player.SetShip(gun.typeBull, Mathf.Min(gun.levelBull + 1, player.GetMaxPower(gun.typeBull)));
        }
        else
        {
            player.SetShip(type, Mathf.Min(gun.levelBull, player.GetMaxPower(type)));
        }
        player.SpawEffectTakeBonus();
        PoolUtils.Despawn(transform);
    }
}
