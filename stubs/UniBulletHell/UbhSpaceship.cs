// Stand-in for Uni Bullet Hell's spaceship (global UbhSpaceship): Explosion puts the explosion
// effect where the ship is.
using UnityEngine;

public class UbhSpaceship : MonoBehaviour
{
    public GameObject explosionPrefab;

    public void Explosion()
    {
        if (explosionPrefab != null) Instantiate(explosionPrefab, transform.position, transform.rotation);
    }
}
