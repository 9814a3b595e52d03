using UnityEngine;

/// <summary>Moves ship ownership saved under an older key (for ship 9: "SpaceShip9") to the key used now.</summary>
public class SwipPrefShip
{
    public void CheckSwipShip()
    {
        for (int ship = 1; ship <= 10; ship++)
        {
            string key = UpgradeWP.GetSpaceShipPrefs(ship);
            string oldKey = "SpaceShip" + ship;
            if (key != oldKey && PlayerPrefs.GetInt(oldKey, 0) == 1)
            {
                PlayerPrefs.SetInt(key, 1);
                PlayerPrefs.DeleteKey(oldKey);
            }
        }
    }
}
