using UnityEngine;

/// <summary>
/// A flying enemy's reaction to laser hits: each hit knocks it back up a little.
/// </summary>
public class EnemyFly : MonoBehaviour
{
    public float knockBack = 0.05f;

    public void TakeDmg()
    {
        transform.position += Vector3.up * knockBack;
    }
}
