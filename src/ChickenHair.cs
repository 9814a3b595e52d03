using UnityEngine;
using DG.Tweening;
/// <summary>
/// Drifts the object left and right with DOTween, easing by how the direction changes, and sways
/// its rotation.
/// </summary>
public class ChickenHair : MonoBehaviour {
    public float timeChangeTrend;
    public float angleTrend;
    public float speedMove;
    float time;
    int x, x1, x2;
    Transform mTransform;
    void Awake()
    {
        mTransform = transform;
    }
	// Use this for initialization
	void Start () {
        AutoMove();
        EndRot();
	}
    void AutoMove(){
        time = Random.Range(2f, 2.5f);
        // x2 is the next direction: 1 means right, 0 means left. It is forced inward when a 2-unit
        // step would pass ±3.6.
        x2 = Random.Range(0, 2);
        if (mTransform.position.x + 2 > 3.6f){
            x2 = 0;
        }
        if (mTransform.position.x - 2 < -3.6f){
            x2 = 1;
        }
        // x is the last direction and x1 the current one; the ease is chosen from whether the
        // direction is kept or changes.
        if (x2 == x1&&x==x1){
            // The step is ±1 unit (2*x1-1), even though the edge check tests 2 units.
            mTransform.DOMoveX(mTransform.position.x + (2 * x1 - 1), time).SetEase(Ease.Linear).OnComplete(EndMove);
        }
        if (x2 == x1 && x != x1){
            mTransform.DOMoveX(mTransform.position.x + (2 * x1 - 1), time).SetEase(Ease.InQuad).OnComplete(EndMove);
        }
        if (x2 != x1 && x != x1){
            mTransform.DOMoveX(mTransform.position.x + (2 * x1 - 1), time).SetEase(Ease.InOutQuad).OnComplete(EndMove);
        }
        if (x2 != x1 && x == x1){
            mTransform.DOMoveX(mTransform.position.x + (2 * x1 - 1), time).SetEase(Ease.OutQuad).OnComplete(EndMove);
        }
        // Y drops by up to 2 or rises by up to 0.1 in each step, so over time the object drifts
        // down.
        mTransform.DOMoveY(mTransform.position.y + Random.Range(-2f, 0.1f), time).SetEase(Ease.Linear);
    }
    void EndMove()
    {
        x = x1;
        x1 = x2;
        AutoMove();
    }
    void EndRot()
    {
        // Uses the first step's time; 1000 yoyo loops end it after a fixed time, not forever.
        mTransform.DORotate(new Vector3(0, 0, -90), time).SetEase(Ease.Linear).SetLoops(1000, LoopType.Yoyo);
    }
}
