/*
 * On each enable, copies damage from dmgBall at PlayerController.Instance.levelBull.
 */
using UnityEngine;

public class BallProtectShip10 : MonoBehaviour
{
	public Ship10Controller ship10Controller;
	public float dmg;

	private void OnEnable ()
	{
		dmg = ship10Controller.dmgBall[PlayerController.Instance.levelBull];
	}
}
