using UnityEngine;

/// <summary>
/// The gun of the player's ship: while the game is playing it fires a bullet from the pool every
/// fireDelay seconds, straight up, for gun level + 1 damage (double in super mode, which lasts
/// superTime seconds) with the damage card's bonus. minDropBonusDuration is the least time
/// between two ship drops.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public static PlayerController Instance;
    public int typeBull;
    public int levelBull;
    public float minDropBonusDuration = 10f;
    public bool super;
    public float superTime;
    public float fireDelay = 0.2f;
    public float speedBullet = 15f;
    float sec;
    bool superShown;

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        if (super)
        {
            superTime -= Time.deltaTime;
            super = superTime > 0f;
        }
        if (super != superShown)
        {
            superShown = super;
            PowerController power = FindObjectOfType<PowerController>();
            if (power != null)
            {
                power.UpdateText();
            }
        }
        if (GameManager.state != GameManager.State.Playing)
        {
            return;
        }
        sec += Time.deltaTime;
        if (sec < fireDelay)
        {
            return;
        }
        sec = 0f;
        Fire();
    }

    /// <summary>A bullet of the gun now, from the pool ("BullLightX" for ship 9, "BullPlayer" else).</summary>
    public BulletController Fire()
    {
        float dmg = (levelBull + 1) * (super ? 2 : 1);
        BulletController.CalculateCardDamage(ref dmg);
        BulletController bull = PoolUtils.Spawn<BulletController>(typeBull == (int)TypeBull.LIGHT_X ? "BullLightX" : "BullPlayer", transform.position + Vector3.up / 2, Quaternion.identity);
        bull.typeBullet = typeBull;
        bull.dmg = dmg;
        bull.speed = speedBullet;
        return bull;
    }
}
