using UnityEngine;

/// <summary>
/// An enemy bullet from the "BullEnemy" pool, tagged "BullEnemy": it flies down at speed and goes
/// back to the pool below the screen. The player's ship takes it on contact.
/// </summary>
public class EBull : MonoBehaviour
{
    public float speed;

    void Update()
    {
        transform.Translate(Vector3.down * speed * Time.deltaTime);
        if (transform.position.y < -10f)
        {
            PoolUtils.Despawn(transform);
        }
    }
}
