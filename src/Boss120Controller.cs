/*
 * Starts the boss at 0.8 scale. Once hp falls to half of maxHp or less, it sets the animator's
 * IsSpeed flag and, a second later, tweens the scale to 0.9 over 0.3 s.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class Boss120Controller : MonoBehaviour
{
    public Enemy enemy;
    public Transform bossTrans;
    public Animator animBoss;

    private bool isChangeState;
    private Vector3 scaleBoss;

    private void Start()
    {
        scaleBoss.Set (0.8f, 0.8f, 1f);
        bossTrans.localScale = scaleBoss;
    }

    private void Update()
    {
        if(enemy.hp <= enemy.maxHp / 2f && !isChangeState)
        {
            StartCoroutine(WaitScale ());
            animBoss.SetBool ("IsSpeed", true);
            isChangeState = true;
        }
    }

    IEnumerator WaitScale()
    {
        yield return new WaitForSeconds(1f);
        bossTrans.DOScale (0.9f, 0.3f);
    }
}
