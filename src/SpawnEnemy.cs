using UnityEngine;

/// <summary>
/// One wave of a level (see LevelManager): its children are the enemies to spawn, stones its
/// stone rows as a JSON array of StoneObject. count is the number of spawned enemies alive.
/// </summary>
public class SpawnEnemy : MonoBehaviour
{
    public static int count;
    public TextAsset stones;
}
