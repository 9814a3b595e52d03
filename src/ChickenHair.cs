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
    int lastDirection, direction, nextDirection;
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
        // nextDirection: 1 means right, 0 means left. It is forced inward when a 2-unit step
        // would pass ±3.6.
        nextDirection = Random.Range(0, 2);
        if (mTransform.position.x + 2 > 3.6f){
            nextDirection = 0;
        }
        if (mTransform.position.x - 2 < -3.6f){
            nextDirection = 1;
        }
        // The ease is chosen from whether the direction is kept or changes, from lastDirection to
        // direction to nextDirection.
        if (nextDirection == direction&&lastDirection==direction){
            // The step is ±1 unit (2*direction-1), even though the edge check tests 2 units.
            mTransform.DOMoveX(mTransform.position.x + (2 * direction - 1), time).SetEase(Ease.Linear).OnComplete(EndMove);
        }
        if (nextDirection == direction && lastDirection != direction){
            mTransform.DOMoveX(mTransform.position.x + (2 * direction - 1), time).SetEase(Ease.InQuad).OnComplete(EndMove);
        }
        if (nextDirection != direction && lastDirection != direction){
            mTransform.DOMoveX(mTransform.position.x + (2 * direction - 1), time).SetEase(Ease.InOutQuad).OnComplete(EndMove);
        }
        if (nextDirection != direction && lastDirection == direction){
            mTransform.DOMoveX(mTransform.position.x + (2 * direction - 1), time).SetEase(Ease.OutQuad).OnComplete(EndMove);
        }
        // Y drops by up to 2 or rises by up to 0.1 in each step, so over time the object drifts
        // down.
        mTransform.DOMoveY(mTransform.position.y + Random.Range(-2f, 0.1f), time).SetEase(Ease.Linear);
    }
    void EndMove()
    {
        lastDirection = direction;
        direction = nextDirection;
        AutoMove();
    }
    void EndRot()
    {
        // Uses the first step's time; 1000 yoyo loops end it after a fixed time, not forever.
        mTransform.DORotate(new Vector3(0, 0, -90), time).SetEase(Ease.Linear).SetLoops(1000, LoopType.Yoyo);
    }
}
