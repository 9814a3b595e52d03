using UnityEngine;

/// <summary>
/// Marks a large enemy: it counts itself in SpawnEnemy.count (Enemy.Start) and takes a ball's
/// damage instead of being cleared outright.
/// </summary>
public class BossMove : MonoBehaviour
{
}
