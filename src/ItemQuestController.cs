/*
 * A weekly quest item that pops up with an impulse and falls under physics. Once the Player's
 * trigger touches it, the item tweens to the player and is counted after 0.5 s. Counting plays a
 * sound, shows an effect, raises the achievement counter and ItemManager's weekly quest count,
 * refreshes the quest UI, and returns the item to the pool. The sprite is chosen by the current
 * week, so listSprQuest needs an entry for every week number, starting at week 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class ItemQuestController : MonoBehaviour
{
    public SpriteRenderer sprQuest;
    public List<Sprite> listSprQuest;

    Transform mTrans;
    Rigidbody2D rBody;
    Player playerObj;
    Vector3 posJump;
    bool isMoveToPlayer;
    bool isDone;
    WaitForSeconds waitCollect;
    float speed = 5f;

    void Start()
    {
        waitCollect = new WaitForSeconds(0.5f);
        rBody = GetComponent<Rigidbody2D>();
        mTrans = gameObject.transform;
        playerObj = FindObjectOfType<Player>();

        sprQuest.sprite = listSprQuest[ItemManager.Instance.GetCurrentWeek() - 1];

        //Left
        if (mTrans.position.x >= 2.7f)
            posJump.Set(Random.Range(-0.2f, 0), 0.7f, 1f);

        //Right
        else if (mTrans.position.x <= -2.7f)
            posJump.Set(Random.Range(0, 0.2f), 0.7f, 1f);
        //Center
        else
            posJump.Set(Random.Range(-0.2f, 0.2f), 0.7f, 1f);

        // With speed 5 the impulse is at most 1 sideways and 3.5 upward.
        rBody.AddForce(posJump * speed, ForceMode2D.Impulse);
    }

    void OnEnable()
    {
        isDone = false;
        isMoveToPlayer = false;
        // Start runs on the first spawn only; an item spawned again from the pool jumps afresh.
        if (rBody != null)
        {
            rBody.velocity = Vector2.zero;
            Start();
        }
    }

    void OnTriggerStay2D(Collider2D col)
    {
        if(col.CompareTag("Player") && !isMoveToPlayer)
        {
            isDone = false;
            isMoveToPlayer = true;
        }
    }

    void Update()
    {
        if(!isMoveToPlayer)
        {
            if(mTrans.position.y <= -10f)
                PoolUtils.Despawn(mTrans);
        }
        else
        {
            // The tween is restarted every frame so it keeps following the moving player.
            mTrans.DOMove(playerObj.transform.position, 0.5f).SetEase(Ease.OutQuint);
            // isDone lets the collect coroutine start only once per pickup.
            if (!isDone)
            {
                StartCoroutine(WaitCollect());
                isDone = true;
            }
        }
    }

    IEnumerator WaitCollect()
    {
        yield return waitCollect;
        SoundManager.Instance.PlaySoundFx(GAMESTATE.SOUND_COIN);
        playerObj.SpawEffectTakeBonus();
        AchivermentManager.collectQuestItem++;
        AchivermentManager.Instance.UpdateData();
        ItemManager.Instance.SetItemWeekyQuest(1);
        UIGameplay.instance.uiQuest.UpdateText();
        PoolUtils.Despawn(mTrans);
        Debug.Log("Collect");
    }
}
