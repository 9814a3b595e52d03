/*
 * Optional behaviours for a pooled enemy: a shield switched on and off every timeDelayShield
 * seconds, and a self-destruct dive. Update runs the dive in steps counted by moveStep. After
 * timeDelayStartMove it tweens to posYStart over 1 s. After a further timeStartMove it enables
 * animBomb and tweens to a random posYEnd over timeDelayDestroy. WaitDestroy then hides the body,
 * spawns a hit effect and shows gunAttack, and 0.1 s later sets hp to 0 and calls enemy.Des.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class EnemySpecial : MonoBehaviour
{
    public Enemy enemy;
    public GameObject body;
    [Header("ENEMY SHIELD")]
    public bool isShield;
    public float timeDelayShield;
    [Header("ENEMY DESTROY")]
    public Animator animBomb;
    public float posYStart;
    float posYEnd;
    public bool isDestroyAtt;
    public float timeDelayDestroy;
    public float timeDelayStartMove;
    public float timeStartMove;
    [Header("OBJECT")]
    public GameObject objShield;
    public GameObject gunAttack;

    private WaitForSeconds waitDelayShield;
    private WaitForSeconds waitDelayDestroy;
    private WaitForSeconds waitHide;
    private Transform mTrans;
    private float time;
    private int moveStep;
    /// <summary>Runs on every spawn from the pool, so a reused enemy starts its dive afresh.</summary>
    private void OnEnable()
    {
        time = 0;
        moveStep = 0;
        body.SetActive(true);
        gunAttack.SetActive(false);
        if (animBomb != null)
            animBomb.enabled = false;
        mTrans = gameObject.transform;
        waitDelayShield = new WaitForSeconds(timeDelayShield);
        waitDelayDestroy = new WaitForSeconds(timeDelayDestroy);
        waitHide = new WaitForSeconds(0.1f);
        if(isShield)
            StartCoroutine(WaitDelayShield());
        // posYEnd is drawn afresh on each spawn, between -2.5 and 1.5.
        posYEnd = Random.Range(-2.5f, 1.5f);
    }

    private void Update()
    {
        if(isDestroyAtt)
        {
            time += Time.deltaTime;
            if(time >= timeDelayStartMove && moveStep == 0)
            {
                mTrans.DOMoveY(posYStart, 1f);
                // time restarts here so timeStartMove counts from the start of the first tween,
                // not from spawn.
                time = 0;
                moveStep++;
            }

            if (time >= timeStartMove && moveStep == 1)
            {
                // animBomb is only checked for null in OnEnable, so self-destruct enemies need it
                // assigned.
                animBomb.enabled = true;
                mTrans.DOMoveY(posYEnd, timeDelayDestroy);
                StartCoroutine(WaitDestroy());
                // moveStep 2 matches neither step, so the dive runs only once per enable.
                moveStep++;
            }
        }
    }

    IEnumerator WaitDelayShield()
    {
        yield return waitDelayShield;
        objShield.SetActive(true);
        yield return waitDelayShield;
        objShield.SetActive(false);
        // The coroutine restarts itself, so the shield keeps cycling until the object is
        // deactivated, which stops its coroutines.
        StartCoroutine(WaitDelayShield());
    }

    IEnumerator WaitDestroy()
    {
        yield return waitDelayDestroy;
        body.SetActive(false);
        PoolUtils.Spawn("EffHitBull8", mTrans.position, Quaternion.identity);
        gunAttack.SetActive(true);
        yield return waitHide;
        enemy.hp = 0;
        enemy.Des();
    }
}
