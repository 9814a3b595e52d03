using UnityEngine;

/// <summary>
/// Ship 10's protective balls (tagged "protect10", each with BallProtectShip10): a ball that meets
/// an enemy or a stone is spent, and once none is left they all come back after delayReset
/// seconds. dmgBall holds a ball's damage per gun level.
/// </summary>
public class Ship10Controller : MonoBehaviour
{
    public GameObject[] balls;
    public float[] dmgBall;
    public int countBall;
    public float delayReset = 5f;

    void Start()
    {
        countBall = balls.Length;
    }

    public void CheckBallState()
    {
        if (countBall <= 0)
        {
            Invoke("ResetBalls", delayReset);
        }
    }

    void ResetBalls()
    {
        foreach (GameObject ball in balls)
        {
            ball.SetActive(true);
        }
        countBall = balls.Length;
    }
}
