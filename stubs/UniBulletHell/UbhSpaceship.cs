// Stand-in for Uni Bullet Hell's spaceship (global UbhSpaceship). Nothing is drawn here, so
// Explosion has no effect to put where the ship is.
using UnityEngine;

public class UbhSpaceship : MonoBehaviour
{
    public void Explosion() { }
}
