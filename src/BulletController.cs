using UnityEngine;

/// <summary>
/// A bullet of the player's ship or of a drone (tagged "bull"): it flies along its up direction
/// at speed, turning towards its target if it has one, and goes back to its pool off screen.
/// Enemy and Stone take its damage on contact and spend it.
/// </summary>
public class BulletController : MonoBehaviour
{
    public int typeBullet;
    public float speed;
    public float dmg;
    public float dmgPerEnemy;
    public float dmgPercentagePerEnemy;
    public float dmgPercentagePerBoss;
    public bool InvisibleBullet;
    public bool isSkill10;

    Transform target;
    float turn;

    /// <summary>Damage card levels 1..4 add 10% to 25%, as the snow card slows enemy bullets.</summary>
    static float[] cardDamagePercent = { 0f, 0.1f, 0.15f, 0.2f, 0.25f };

    public static void CalculateCardDamage(ref float damage)
    {
        int card = PlayerPrefs.GetInt("CardDamage", 0);
        if (card > 0 && card < cardDamagePercent.Length)
        {
            damage += damage * cardDamagePercent[card];
        }
    }

    public int GetTypeBullet()
    {
        return typeBullet;
    }

    /// <summary>A drone bullet on a physics layer, homing when it has a target.</summary>
    public void setBullMini(int typeBullet, int layer, float dmg, float speed, Transform target)
    {
        this.typeBullet = typeBullet;
        gameObject.layer = layer;
        this.dmg = dmg;
        this.speed = speed;
        this.target = target;
        turn = 1f;
    }

    /// <summary>A drone rocket that turns towards its target by turn each frame.</summary>
    public void setBulletRocketMini(float dmg, float speed, Transform target, float turn)
    {
        this.dmg = dmg;
        this.speed = speed;
        this.target = target;
        this.turn = turn;
    }

    public void DecreaseDamageAfterHitEnemy(int damage)
    {
        dmg -= damage;
        if (dmg <= 0)
        {
            Destroy();
        }
    }

    public void Destroy()
    {
        PoolUtils.Despawn(transform);
    }

    void OnDisable()
    {
        target = null;
    }

    void Update()
    {
        if (target != null && target.gameObject.activeInHierarchy)
        {
            transform.up = Vector3.Lerp(transform.up, (target.position - transform.position).normalized, turn);
        }
        transform.position += transform.up * speed * Time.deltaTime;
        Vector3 pos = transform.position;
        if (Mathf.Abs(pos.x) > 6f || Mathf.Abs(pos.y) > 8f)
        {
            Destroy();
        }
    }
}
