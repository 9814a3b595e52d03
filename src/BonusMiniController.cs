/*
 * A drone pickup that falls until caught. SetType maps a drawn index to an owned drone slot and
 * picks its sprite, and Update moves the pickup down. Touching the Player either gives that drone
 * a fresh lifetime or activates it. GameManager tracks two drone positions, miniLeft and
 * miniRight; each holds slot+1, with 0 meaning empty. replaceTurn decides which side is replaced
 * when both are full and the new drone is no better than either.
 */
using UnityEngine;

public class BonusMiniController : MonoBehaviour
{
    public int type;
    public Sprite[] listSprMini;
    public SpriteRenderer sprBonusMini;
    public float speed;
    Transform mTrans;
    Player mPlayer;

    void Awake()
    {
        mTrans = transform;
        mPlayer = FindObjectOfType<Player>();
    }

    /// <summary>
    /// The drop is drawn from 0..ItemManager.countAvaiableMini-1, a count of owned drones: it is
    /// the type-th owned slot (MiniShip1..5). type indexes both listSprMini and Player.miniShip, so
    /// both arrays must share the same order and length.
    /// </summary>
    public void SetType(int type)
    {
        for (int slot = 0; slot < Player.Instance.miniShip.Length; slot++)
        {
            // type-- counts down only over owned slots, because the && skips the decrement for
            // unowned ones. For example, if GetMiniShip(2) and GetMiniShip(3) return 1, a drawn 1
            // ends as slot index 2, the second owned drone.
            if (ItemManager.Instance.GetMiniShip(slot + 1) == 1 && type-- == 0)
            {
                type = slot;
                break;
            }
        }
        this.type = type;
        sprBonusMini.sprite = listSprMini[type];
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            // A drone that is already active gets a fresh lifetime instead of a second copy.
            if (Player.Instance.miniShip[type].activeInHierarchy)
                Player.Instance.miniShip[type].GetComponent<MiniShipController>().timeLife = Player.Instance.miniShip[type].GetComponent<MiniShipController>().CalculatorDroneTime();
            else
            {
                Player.Instance.miniShip[type].SetActive(true);

                // The stored numbers are slot+1, so a higher value counts as a better drone; the
                // new drone takes the first free side, left before right.
                if (GameManager.Instance.miniLeft == 0) //Left
                {
                    Player.Instance.miniShip[type].GetComponent<MiniShipController>().posOrder = 1;
                    GameManager.Instance.miniLeft = type + 1;
                }
                else if (GameManager.Instance.miniRight == 0) //Right
                {
                    Player.Instance.miniShip[type].GetComponent<MiniShipController>().posOrder = 2;
                    GameManager.Instance.miniRight = type + 1;
                }
                else if (GameManager.Instance.miniLeft != 0 && GameManager.Instance.miniRight != 0) // Show full/Catch new
                {
                    // With both sides full, a better drone replaces the left side first, then the
                    // right. replaceTurn is set so that the next plain replacement hits the other
                    // side.
                    if (type + 1 > GameManager.Instance.miniLeft) //Drone is better
                    {
                        Player.Instance.miniShip[GameManager.Instance.miniLeft - 1].SetActive(false);
                        Player.Instance.miniShip[type].GetComponent<MiniShipController>().posOrder = 1;
                        GameManager.Instance.miniLeft = type + 1;
                        GameManager.Instance.replaceTurn = 1;
                    }
                    else if (type + 1 > GameManager.Instance.miniRight) //Drone is better
                    {
                        Player.Instance.miniShip[GameManager.Instance.miniRight - 1].SetActive(false);
                        Player.Instance.miniShip[type].GetComponent<MiniShipController>().posOrder = 2;
                        GameManager.Instance.miniRight = type + 1;
                        GameManager.Instance.replaceTurn = 0;
                    }
                    else if (GameManager.Instance.replaceTurn == 0)
                    {
                        Player.Instance.miniShip[GameManager.Instance.miniLeft - 1].SetActive(false);
                        Player.Instance.miniShip[type].GetComponent<MiniShipController>().posOrder = 1;
                        GameManager.Instance.miniLeft = type + 1;
                        GameManager.Instance.replaceTurn = 1;
                    }
                    else if (GameManager.Instance.replaceTurn == 1)
                    {
                        Player.Instance.miniShip[GameManager.Instance.miniRight - 1].SetActive(false);
                        Player.Instance.miniShip[type].GetComponent<MiniShipController>().posOrder = 2;
                        GameManager.Instance.miniRight = type + 1;
                        GameManager.Instance.replaceTurn = 0;
                    }
                }
            }
            // The pickup shows the effect and returns to the pool whichever branch ran.
            mPlayer.SpawEffectTakeBonus();
            PoolUtils.Despawn(mTrans);
        }
    }

    void Update()
    {
        mTrans.Translate(Vector3.down * Time.deltaTime * speed);

        // Pickups that fall past y = -10 uncaught return to the pool.
        if (mTrans.position.y <= -10)
        {
            PoolUtils.Despawn(mTrans);
        }
    }
}
