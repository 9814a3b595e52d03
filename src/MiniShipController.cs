/*
 * Runs a helper drone that flies beside the player for a limited time and fires one of six weapon
 * patterns picked by typeMiniShip, scaled by a power level from 0 to 10. OnEnable works out the
 * lifetime and level, then CheckState turns the level into a tier and loads this type's fire
 * delay, damage and bullet speed from the per-level tables. Each frame Update counts the lifetime
 * down, steers the drone to its side slot, adds time to sec and calls Shoot, which hands off to
 * Fire and a per-type routine; most of these are coroutines that wait between shots. The slot
 * flags GameManager.Instance.miniLeft and miniRight are shared with other code and are cleared
 * here when the drone expires or is disabled. For the thunder type, the fire coroutines set flags
 * that make Update redraw the bolts every frame until StopThunder clears them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class MiniShipController : MonoBehaviour {
	/// <summary>
	/// CheckState and Fire only have cases for 1 to 6; any other value sets no stats and fires
	/// nothing.
	/// </summary>
	public int typeMiniShip = 0;
	/// <summary>
	/// OnEnable overwrites this value, and it indexes the 11-entry tables below, so it must stay
	/// within 0 to 10 or the table lookups in CheckState throw.
	/// </summary>
	[Range(0, 10)] public int levelPower;
	/// <summary>
	/// 1 is the left slot (paired with miniLeft) and 2 the right slot (paired with miniRight); any
	/// other value makes Update skip movement and frees no slot.
	/// </summary>
	public int posOrder = 0;
	/// <summary>
	/// Counts down in Update; the drone shuts itself off at 0, and timeCurrent holds the starting
	/// value for the fill bar.
	/// </summary>
	public float timeLife = 0;
	public Image imgTimeLife;
	public Transform targetLeft1;
	public Transform targetLeft2;

	public Transform targetRight1;
	public Transform targetRight2;
	private Transform mTrans;
	public LayerMask maskCheck;
	public Transform playerTrans;

	/// <summary>
	/// Every table here has 11 entries, indexed by levelPower. Type 2 also reads speedBulletMini1
	/// for its bullet speed.
	/// </summary>
	private float[] dmgBulletMini1 = new float[] { 2f, 2.5f, 3, 3, 3.5f, 3.5f, 4, 4, 4.5f, 4.5f, 5 };
	private float[] speedBulletMini1 = new float[] { 23, 25, 27, 25, 27, 28, 30, 32, 33, 34, 35 };

	private float[] dmgBulletMini2 = new float[] { 1.2f, 1.6f, 2, 2.5f, 3.5f, 4.5f, 5.5f, 6, 7, 7.5f, 8 };

	private float[] dmgBulletMini3 = new float[] { 5, 8, 10, 10, 12, 14, 16, 18, 20, 22, 25 };
	private float[] speedBulletMini3 = new float[] { 15, 17, 18, 18, 19, 20, 21, 22, 23, 24, 25 };

	private float[] dmgBulletMini4 = new float[] { 1f, 2f, 2.5f, 5, 8, 10, 13, 16, 19, 22, 26 };
	[Header ("Miniship 4")]
	public GameObject laserObj;
	public LineRenderer bulletLaser;
	private WaitForSeconds waitLaserFire;
	private float widthLaser = 0.2f;

	/// <summary>
	/// These values are cast to int when the thunder hit is applied.
	/// </summary>
	private float[] dmgBulletMini5 = new float[] { 7, 10, 15, 25, 35, 45, 30, 35, 40, 45, 50 };
	[Header ("Miniship 5")]
	public GameObject thunderObjLeft;
	public GameObject thunderObjRight;
	public LineRenderer lrThunderLeft;
	public LineRenderer lrThunderRight;
	public ThunderEffect thunderBulletLeft;
	public ThunderEffect thunderBulletRight;
	/// <summary>
	/// Set when a bolt finds a target; while true, Update re-aims that bolt every frame.
	/// StopThunder clears them.
	/// </summary>
	private bool isFireThunder1 = false;
	private bool isFireThunder2 = false;
	private GameObject targetEnemy;
	private GameObject targetEnemy2;
	/// <summary>
	/// Set to (0.3, 0, 0) for type 5. When both bolts fire, it pushes the left bolt's origin left
	/// and the right bolt's origin right.
	/// </summary>
	private Vector3 posThunder;

	private float[] dmgBulletMini6 = new float[] { 1.2f, 1.6f, 2, 2.5f, 3.5f, 4.5f, 5.5f, 6, 7, 7.5f, 8 };
	[Header ("Miniship 6")]
	private Vector3 posFireMini6;

	/// <summary>
	/// Lerp factor applied once per Update, so the drone closes 15% of the remaining gap to its
	/// target each frame.
	/// </summary>
	private float speedMove = 0.15f;

	private Vector3 posFire;
	private Vector3 posFireSub;

	private float damage;
	private float speedFire;
	/// <summary>
	/// Seconds between Fire calls; sec gathers frame time and is compared against this in Shoot.
	/// </summary>
	private float shootDelay = 0.4f;
	private float sec = 0;

	private bool isFly = false;
	private WaitForSeconds waitFire;

	private State_Miniship stateMini;
	/// <summary>
	/// Local position captured on enable and restored on expiry and in OnDisable, so a reused drone
	/// starts from its docked spot.
	/// </summary>
	private Vector3 savePosition;
	/// <summary>
	/// Makes the fly-away sound play once per activation, even though the expiry branch in Update
	/// can run more than once before deactivation.
	/// </summary>
	private bool isSound = false;
	private float timeCurrent = 0;

	/// <summary>
	/// Shared by the two thunder coroutines: the left one writes hit and the right one writes hit2.
	/// </summary>
	private RaycastHit2D hit;
	private RaycastHit2D hit2;

	private void Awake () {
		mTrans = transform;
	}

	private void OnEnable () {
		isSound = false;
		// CalculatorDroneTime also sets timeCurrent, so lifetime and bar base stay in step.
		// CheckState has to run after the level overrides below, because it indexes the tables
		// with the final level.
		timeLife = CalculatorDroneTime ();
		Debug.Log ("timeLife:" + timeLife);
		isFly = false;
		savePosition = mTrans.localPosition;
		this.levelPower = ItemManager.Instance.GetPowerMiniShip (typeMiniShip);
		if (GameManager.levelScene == 0 && GameManager.Instance.isCampaign) {
			this.levelPower = 10;
		}
		if (ItemManager.isPvpFullSkill) {
			this.levelPower = 10;
		}
		CheckState ();
		Debug.Log (shootDelay + " " + speedFire + " " + damage);
	}

	private void OnDisable () {
		// Stopping coroutines here ends laser ticks, salvos and bolt timers that are still
		// running. It then frees this drone's slot and resets replaceTurn once neither slot is
		// taken.
		StopAllCoroutines ();
		mTrans.localPosition = savePosition;
		if (posOrder == 1) {
			GameManager.Instance.miniLeft = 0;
		} else if (posOrder == 2) {
			GameManager.Instance.miniRight = 0;
		}
		posOrder = 0;
		if (GameManager.Instance.miniLeft == 0 && GameManager.Instance.miniRight == 0) {
			GameManager.Instance.replaceTurn = 0;
		}
	}

	/// <summary>
	/// Lifetime is LIFE_TIME_MINI plus 2 s for each stored CardDroneTime; with 3 cards it is 6 s
	/// longer. Full-skill PvP ignores the cards.
	/// </summary>
	public float CalculatorDroneTime () {
		float time = 0;
		int cardDroneTime = PlayerPrefs.GetInt ("CardDroneTime", 0);
		if (ItemManager.isPvpFullSkill) {
			cardDroneTime = 0;
		}
		time = SyncDataUtil.LIFE_TIME_MINI + (2 * cardDroneTime);
		timeCurrent = time;
		return time;
	}

	private void CheckState () {
		// Tiers by level: 0 to 2 give STATE1, 3 to 4 STATE2, 5 to 6 STATE3, 7 to 8 STATE4, 9 to 10
		// STATE5.
		if (this.levelPower <= 2) {
			stateMini = State_Miniship.STATE1;
		} else if (this.levelPower > 2 && this.levelPower <= 4) {
			stateMini = State_Miniship.STATE2;
		} else if (this.levelPower > 4 && this.levelPower <= 6) {
			stateMini = State_Miniship.STATE3;
		} else if (this.levelPower > 6 && this.levelPower <= 8) {
			stateMini = State_Miniship.STATE4;
		} else if (this.levelPower > 8) {
			stateMini = State_Miniship.STATE5;
		}
		switch (this.typeMiniShip) {
			case 1:
				// At level 6 the delay is 0.8 - 0.2 = 0.6 s; at level 10 it is about 0.467 s. The
				// 0.01 s wait spaces the waves of the STATE4 and STATE5 bursts.
				shootDelay = 0.8f - (this.levelPower / 30f);
				speedFire = speedBulletMini1[this.levelPower];
				damage = dmgBulletMini1[this.levelPower];
				waitFire = new WaitForSeconds (0.01f);
				break;
			case 2:
				// The delay falls from 1.3 s at level 0 to 0.8 s at level 10.
				shootDelay = 1.3f - (levelPower / 20f);
				speedFire = speedBulletMini1[this.levelPower];
				damage = dmgBulletMini2[this.levelPower];
				waitFire = new WaitForSeconds (0.1f);
				break;
			case 3:
				// The delay falls from 2.5 s to 2.0 s. waitFire spaces the rockets of one salvo
				// 0.1 s apart.
				shootDelay = 2.5f - (this.levelPower / 20f);
				speedFire = speedBulletMini3[this.levelPower];
				damage = dmgBulletMini3[this.levelPower];
				waitFire = new WaitForSeconds (0.1f);
				break;
			case 4:
				// This 1 s only times the first laser burst. FireMiniShip4 replaces it as each
				// burst starts, so the next one waits for this one to end.
				shootDelay = 1f;
				damage = dmgBulletMini4[this.levelPower];
				// The beam widens 0.03 per level, from 0.2 at level 0 to 0.5 at level 10. The same
				// width spaces the two side rays in FireLaserMini4.
				widthLaser = 0.2f + 0.03f * this.levelPower;
				waitFire = new WaitForSeconds (2.5f);
				bulletLaser.startWidth = widthLaser;
				bulletLaser.endWidth = widthLaser;
				// Damage ticks every 0.2 s while the beam is on, which is about 13 ticks across a
				// 2.5 s beam.
				waitLaserFire = new WaitForSeconds (0.2f);
				break;
			case 5:
				// The delay falls from 2 s to 1.5 s. Each bolt stays visible for waitFire (0.3 s),
				// and bolt width grows from 0.3 to 0.8.
				shootDelay = 2 - (this.levelPower / 20f);
				damage = dmgBulletMini5[this.levelPower];
				waitFire = new WaitForSeconds (0.3f);
				posThunder.Set (0.3f, 0, 0);
				lrThunderLeft.widthMultiplier = 0.3f + (levelPower / 20f);
				lrThunderRight.widthMultiplier = 0.3f + (levelPower / 20f);
				break;
			case 6:
				// The delay falls from 1 s at level 0 to 0.6 s at level 10.
				shootDelay = 1 - (this.levelPower * 0.04f);
				damage = dmgBulletMini6[this.levelPower];
				speedFire = 20;
				waitFire = new WaitForSeconds (0.3f);
				break;
		}
	}

	private void Update () {
		timeLife -= Time.deltaTime;
		// On expiry or player death, this branch zeroes the bar, frees the slot, hides the laser,
		// spawns two hit effects and deactivates the object, which also runs OnDisable.
		if (timeLife <= 0 || Player.Instance.isDie) {
			imgTimeLife.fillAmount = 0;
			if (posOrder == 1) {
				GameManager.Instance.miniLeft = 0;
			} else if (posOrder == 2) {
				GameManager.Instance.miniRight = 0;
			}
			if (typeMiniShip == 4) {
				laserObj.SetActive (false);
			}
			if (isSound == false) {
				SoundManager.Instance.PlaySoundFx (GAMESTATE.SOUND_MINI_FLY);
				isSound = true;
			}
			PoolUtils.Spawn ("EffHitBull10", mTrans.position, Quaternion.identity);
			PoolUtils.Spawn ("EffHitBull7", mTrans.position, Quaternion.identity);
			mTrans.localPosition = savePosition;
			this.gameObject.SetActive (false);
		} else {
			// In campaign level 0 the bar is left as it is.
			if (GameManager.levelScene == 0 && GameManager.Instance.isCampaign) { } else {
				imgTimeLife.fillAmount = timeLife / timeCurrent;
			}
			// While paused, the drone tweens upward off screen. isFly makes sure WaitHide starts
			// only once, and it hides the drone 2 s later.
			if (GameManager.state == GameManager.State.Pause) {
				mTrans.DOMoveY (1000, 2f).SetEase (Ease.InQuad);
				if (!isFly) {
					if (typeMiniShip == 5) {
						StopThunder ();
					}
					StartCoroutine (WaitHide ());
					isFly = true;
				}
			} else {
				// The left drone switches to the right side once the player passes x < -2.5. It
				// takes targetRight1 if the right slot is free and targetRight2 otherwise. The
				// right drone mirrors this at x > 2.5.
				if (posOrder == 1) {
					if (playerTrans.position.x < -2.5f) {
						if (GameManager.Instance.miniRight == 0) {
							mTrans.position = Vector3.Lerp (mTrans.position, targetRight1.position, speedMove);
						} else {
							mTrans.position = Vector3.Lerp (mTrans.position, targetRight2.position, speedMove);
						}
					} else {
						mTrans.position = Vector3.Lerp (mTrans.position, targetLeft1.position, speedMove);
					}
				} else if (posOrder == 2) {
					if (playerTrans.position.x > 2.5f) {
						if (GameManager.Instance.miniLeft == 0) {
							mTrans.position = Vector3.Lerp (mTrans.position, targetLeft1.position, speedMove);
						} else {
							mTrans.position = Vector3.Lerp (mTrans.position, targetLeft2.position, speedMove);
						}
					} else {
						mTrans.position = Vector3.Lerp (mTrans.position, targetRight1.position, speedMove);
					}
				}
				// sec keeps growing while Shoot is gated off, so the first call after the gate
				// opens fires at once if the delay has already passed.
				sec += Time.deltaTime;
				Shoot ();
				// Bolts are re-aimed every frame so they follow both drone and target. If a target
				// is destroyed, StopThunder shuts both sides.
				if (isFireThunder1) {
					if (targetEnemy != null) {
						if (levelPower >= 6) {
							thunderBulletLeft.Setup (mTrans.position - posThunder, targetEnemy.transform.position);
						} else {
							thunderBulletLeft.Setup (mTrans.position, targetEnemy.transform.position);
						}
					} else {
						StopThunder ();
					}
				}
				if (isFireThunder2) {
					if (targetEnemy2 != null) {
						thunderBulletRight.Setup (mTrans.position + posThunder, targetEnemy2.transform.position);
					} else {
						StopThunder ();
					}
				}
			}
		}
	}

	private IEnumerator WaitHide () {
		// Started from the pause branch; it deactivates the drone once the fly-off tween has had
		// time to run.
		yield return new WaitForSeconds (2f);
		this.gameObject.SetActive (false);
	}

	private void Shoot () {
		if (GameManager.state != GameManager.State.Playing) return;
		// sec is reset to 0 rather than reduced, so time beyond shootDelay is dropped and the
		// spacing between shots is never shorter than the delay.
		if (sec < shootDelay) return;
		Fire ();
		sec = 0;
	}

	private void Fire () {
		switch (this.typeMiniShip) {
			case 1:
				StartCoroutine (FireMiniShip1 ());
				break;
			case 2:
				FireMiniShip2 ();
				break;
			case 3:
				StartCoroutine (FireMiniShip3 ());
				break;
			case 4:
				StartCoroutine (FireMiniShip4 ());
				break;
			case 5:
				// From level 6 the drone fires two bolts, one from each side.
				if (levelPower >= 6) {
					StartCoroutine (FireMiniShip5_Left ());
					StartCoroutine (FireMiniShip5_Right ());
				} else {
					StartCoroutine (FireMiniShip5_Left ());
				}
				break;
			case 6:
				StartCoroutine (FireMiniShip6 ());
				break;
		}
	}

	/// <summary>
	/// Fires 1 to 5 bullets depending on tier. In STATE4 and STATE5, posFire is taken once before
	/// the waits, so later waves start from where the drone was at the first shot.
	/// </summary>
	private IEnumerator FireMiniShip1 () {
		SoundManager.Instance.PlaySoundFx (GAMESTATE.SOUND_MINI_1_2);
		switch (this.stateMini) {
			case State_Miniship.STATE1:
				posFire = mTrans.position;
				posFire.y += 0.2f;
				FireMiniShip1 (posFire);
				break;
			case State_Miniship.STATE2:
				posFire = mTrans.position;
				posFire.y += 0.2f;
				posFireSub.Set (-0.1f, 0, 0);
				FireMiniShip1 (posFire + posFireSub);
				posFireSub.Set (0.1f, 0, 0);
				FireMiniShip1 (posFire + posFireSub);
				break;
			case State_Miniship.STATE3:
				posFire = mTrans.position;
				posFire.y += 0.2f;
				FireMiniShip1 (posFire);
				posFireSub.Set (-0.15f, 0, 0);
				FireMiniShip1 (posFire + posFireSub);
				posFireSub.Set (0.15f, 0, 0);
				FireMiniShip1 (posFire + posFireSub);
				break;
			case State_Miniship.STATE4:
				posFire = mTrans.position;
				posFire.y += 0.2f;
				posFireSub.Set (-0.1f, 0, 0);
				FireMiniShip1 (posFire + posFireSub);
				posFireSub.Set (0.1f, 0, 0);
				FireMiniShip1 (posFire + posFireSub);
				yield return waitFire;
				posFireSub.Set (-0.2f, 0, 0);
				FireMiniShip1 (posFire + posFireSub);
				posFireSub.Set (0.2f, 0, 0);
				FireMiniShip1 (posFire + posFireSub);
				break;
			case State_Miniship.STATE5:
				posFire = mTrans.position;
				posFire.y += 0.2f;
				FireMiniShip1 (posFire);
				yield return waitFire;
				posFireSub.Set (-0.1f, 0, 0);
				FireMiniShip1 (posFire + posFireSub);
				posFireSub.Set (0.1f, 0, 0);
				FireMiniShip1 (posFire + posFireSub);
				yield return waitFire;
				posFireSub.Set (-0.2f, 0, 0);
				FireMiniShip1 (posFire + posFireSub);
				posFireSub.Set (0.2f, 0, 0);
				FireMiniShip1 (posFire + posFireSub);
				break;
		}
	}

	private void FireMiniShip1 (Vector3 posFire) {
		BulletController bull = PoolUtils.Spawn<BulletController> ("BullPlayer", posFire, Quaternion.Euler (new Vector3 (0, 0, 0)));
		// The first argument is 0 here, 1 for type 2 and 3 for type 6.
		bull.setBullMini (0, 8, damage, speedFire, null);
	}

	/// <summary>
	/// Spread shot: the second argument is a z rotation in degrees. More bullets and wider angles
	/// come with higher tiers, up to six bullets at ±7 degrees in STATE5.
	/// </summary>
	private void FireMiniShip2 () {
		SoundManager.Instance.PlaySoundFx (GAMESTATE.SOUND_MINI_1_2);
		switch (this.stateMini) {
			case State_Miniship.STATE1:
				posFire = mTrans.position;
				posFire.y += 0.2f;

				posFireSub.Set (-0.12f, 0, 0);
				FireMiniShip2 (posFire + posFireSub, -5f);
				posFireSub.Set (0.12f, 0, 0);
				FireMiniShip2 (posFire + posFireSub, 5);
				break;
			case State_Miniship.STATE2:
				posFire = mTrans.position;
				posFire.y += 0.2f;
				FireMiniShip2 (posFire, 0);
				posFireSub.Set (-0.12f, 0, 0);
				FireMiniShip2 (posFire + posFireSub, -6);
				posFireSub.Set (0.12f, 0, 0);
				FireMiniShip2 (posFire + posFireSub, 6);
				break;
			case State_Miniship.STATE3:
				posFire = mTrans.position;
				posFire.y += 0.2f;
				posFireSub.Set (-0.1f, 0, 0);
				FireMiniShip2 (posFire + posFireSub, 0);
				posFireSub.Set (0.1f, 0, 0);
				FireMiniShip2 (posFire + posFireSub, 0);
				posFireSub.Set (-0.15f, 0, 0);
				FireMiniShip2 (posFire + posFireSub, -6);
				posFireSub.Set (0.15f, 0, 0);
				FireMiniShip2 (posFire + posFireSub, 6);
				break;
			case State_Miniship.STATE4:
				posFire = mTrans.position;
				posFire.y += 0.2f;
				FireMiniShip2 (posFire, 0);
				posFireSub.Set (-0.1f, 0, 0);
				FireMiniShip2 (posFire + posFireSub, -3f);
				posFireSub.Set (0.1f, 0, 0);
				FireMiniShip2 (posFire + posFireSub, 3);
				posFireSub.Set (-0.15f, 0, 0);
				FireMiniShip2 (posFire + posFireSub, -6);
				posFireSub.Set (0.15f, 0, 0);
				FireMiniShip2 (posFire + posFireSub, 6);
				break;
			case State_Miniship.STATE5:
				posFire = mTrans.position;
				posFire.y += 0.2f;
				posFireSub.Set (-0.1f, 0, 0);
				FireMiniShip2 (posFire + posFireSub, 0);
				posFireSub.Set (0.1f, 0, 0);
				FireMiniShip2 (posFire + posFireSub, 0);
				posFireSub.Set (-0.15f, 0, 0);
				FireMiniShip2 (posFire + posFireSub, -3.5f);
				posFireSub.Set (0.15f, 0, 0);
				FireMiniShip2 (posFire + posFireSub, 3.5f);
				// This outer pair starts from the drone's position without the 0.2 lift.
				posFire = mTrans.position;
				posFireSub.Set (-0.15f, 0, 0);
				FireMiniShip2 (posFire + posFireSub, -7);
				posFireSub.Set (0.15f, 0, 0);
				FireMiniShip2 (posFire + posFireSub, 7);
				break;
		}
	}

	private void FireMiniShip2 (Vector3 posFire, float rot) {
		BulletController bull = PoolUtils.Spawn<BulletController> ("BullPlayer", posFire, Quaternion.Euler (new Vector3 (0, 0, rot)));
		bull.setBullMini (1, 8, damage, speedFire, null);
	}

	/// <summary>
	/// Rocket salvo. Each rocket recomputes posFire after its wait, so it leaves from the drone's
	/// current spot. A target is looked up at launch and may be null. STATE1 waits before its only
	/// rocket.
	/// </summary>
	private IEnumerator FireMiniShip3 () {
		switch (this.stateMini) {
			case State_Miniship.STATE1:
				yield return waitFire;
				posFire = mTrans.position;
				posFire.y += 0.2f;
				FireMiniShip3 (posFire, 0, getDirCenter ());
				break;
			case State_Miniship.STATE2:
				posFire = mTrans.position;
				posFire.y += 0.2f;
				FireMiniShip3 (posFire, 0, getDirCenter ());
				yield return waitFire;
				posFire = mTrans.position;
				posFire.y += 0.2f;
				FireMiniShip3 (posFire, -15, getDirLeft ());
				break;
			case State_Miniship.STATE3:
				posFire = mTrans.position;
				posFire.y += 0.2f;
				FireMiniShip3 (posFire, 0, getDirCenter ());
				yield return waitFire;
				posFire = mTrans.position;
				posFire.y += 0.2f;
				FireMiniShip3 (posFire, -15, getDirLeft ());
				yield return waitFire;
				posFire = mTrans.position;
				posFire.y += 0.2f;
				FireMiniShip3 (posFire, 15, getDirRight ());
				break;
			case State_Miniship.STATE4:
				posFire = mTrans.position;
				posFire.y += 0.2f;
				FireMiniShip3 (posFire, 0, getDirCenter ());
				yield return waitFire;
				posFire = mTrans.position;
				posFire.y += 0.2f;
				FireMiniShip3 (posFire, -10, getDirLeft ());
				yield return waitFire;
				posFire = mTrans.position;
				posFire.y += 0.2f;
				FireMiniShip3 (posFire, 10, getDirRight ());
				yield return waitFire;
				posFire = mTrans.position;
				posFire.y += 0.2f;
				FireMiniShip3 (posFire, 0, getDirCenter ());
				break;
			case State_Miniship.STATE5:
				posFire = mTrans.position;
				posFire.y += 0.2f;
				FireMiniShip3 (posFire, 0, getDirCenter ());
				yield return waitFire;
				posFire = mTrans.position;
				posFire.y += 0.2f;
				FireMiniShip3 (posFire, -10, getDirLeft ());
				yield return waitFire;
				posFire = mTrans.position;
				posFire.y += 0.2f;
				FireMiniShip3 (posFire, 10, getDirRight ());
				yield return waitFire;
				posFire = mTrans.position;
				posFire.y += 0.2f;
				FireMiniShip3 (posFire, -5, getDirLeft ());
				yield return waitFire;
				posFire = mTrans.position;
				posFire.y += 0.2f;
				FireMiniShip3 (posFire, 5, getDirRight ());
				break;
		}
	}

	private void FireMiniShip3 (Vector3 posFire, float rot, Transform dir) {
		SoundManager.Instance.PlaySoundFx (GAMESTATE.SOUND_MINI_3);
		BulletController bull = PoolUtils.Spawn<BulletController> ("RocketMiniShip", posFire, Quaternion.Euler (new Vector3 (0, 0, rot)));
		// The last argument grows with level, from 0.65 at level 0 to about 0.817 at level 10.
		bull.setBulletRocketMini (damage, speedFire, dir, 0.65f + levelPower / 60f);
	}

	private Transform getDirRight () {
		// The circle cast has radius 7.2 and sweeps 12.8 units along the drone's up axis, starting
		// 1 unit to the right. It returns the first collider on maskCheck, or null.
		RaycastHit2D hit2D = Physics2D.CircleCast (mTrans.position + Vector3.right, 7.2f, mTrans.up, 12.8f, this.maskCheck);
		if (hit2D.collider != null) {
			return hit2D.collider.transform;
		}
		return null;
	}

	private Transform getDirCenter () {
		// Same sweep as getDirRight, but centred on the drone.
		RaycastHit2D hit2D = Physics2D.CircleCast (mTrans.position, 7.2f, mTrans.up, 12.8f, this.maskCheck);
		if (hit2D.collider != null) {
			return hit2D.collider.transform;
		}
		return null;
	}

	private Transform getDirLeft () {
		// Same sweep as getDirRight, but starting 1 unit to the left.
		RaycastHit2D hit2D = Physics2D.CircleCast (mTrans.position + Vector3.left, 7.2f, mTrans.up, 12.8f, this.maskCheck);
		if (hit2D.collider != null) {
			return hit2D.collider.transform;
		}
		return null;
	}

	/// <summary>
	/// Laser cycle: 1 s warm-up, beam on for waitFire (2.5 s); the next cycle starts 5 - level/10 s
	/// after this one began (4 s at level 10).
	/// </summary>
	private IEnumerator FireMiniShip4 () {
		shootDelay = 5 - levelPower / 10f;
		yield return new WaitForSeconds (1f);
		SoundManager.Instance.PlaySoundFx (GAMESTATE.SOUND_MINI_4);
		laserObj.SetActive (true);
		// Damage ticks start together with the beam and stop on their own once laserObj is hidden.
		StartCoroutine (DmgFireMiniShip4 ());
		yield return waitFire;
		laserObj.SetActive (false);
	}

	/// <summary>
	/// Each tick starts a fresh coroutine instead of looping. The chain ends when laserObj is
	/// inactive after a tick: at beam end, at expiry, or through StopAllCoroutines on disable.
	/// </summary>
	private IEnumerator DmgFireMiniShip4 () {
		FireLaserMini4 ();
		yield return waitLaserFire;
		if (laserObj.activeInHierarchy) {
			StartCoroutine (DmgFireMiniShip4 ());
		}
	}

	private void FireLaserMini4 () {
		// Three rays: a centre ray starting 0.5 up, and two side rays 1 up at ±width/2 (±0.25 at
		// level 10). Only the first ray that hits, checked centre, then left, then right, deals
		// damage, so at most one target is hit per tick.
		RaycastHit2D hit = Physics2D.Raycast (mTrans.position + Vector3.up / 2, mTrans.up, 12.8f, this.maskCheck);
		RaycastHit2D hit2 = Physics2D.Raycast (mTrans.position + new Vector3 (-widthLaser / 2, 1f, 0), mTrans.up, 12.8f, this.maskCheck);
		RaycastHit2D hit3 = Physics2D.Raycast (mTrans.position + new Vector3 (widthLaser / 2, 1f, 0), mTrans.up, 12.8f, this.maskCheck);
		float dmgDroneMini = damage;
		if (hit.collider != null) {
			Enemy enemy = hit.collider.gameObject.GetComponent<Enemy> ();
			Stone scriptStone = hit.collider.gameObject.GetComponent<Stone> ();
			if (enemy != null) {
				enemy.TakeDamageByLazer (dmgDroneMini, 0);
			}
			if (scriptStone != null) {
				scriptStone.TakeDamageByLaser (dmgDroneMini);
			}
		} else if (hit2.collider != null) {
			Enemy enemy = hit2.collider.gameObject.GetComponent<Enemy> ();
			Stone scriptStone = hit2.collider.gameObject.GetComponent<Stone> ();
			if (enemy != null) {
				enemy.TakeDamageByLazer (dmgDroneMini, 0);
			}
			if (scriptStone != null) {
				scriptStone.TakeDamageByLaser (dmgDroneMini);
			}
		} else if (hit3.collider != null) {
			Enemy enemy = hit3.collider.gameObject.GetComponent<Enemy> ();
			Stone scriptStone = hit3.collider.gameObject.GetComponent<Stone> ();
			if (enemy != null) {
				enemy.TakeDamageByLazer (dmgDroneMini, 0);
			}
			if (scriptStone != null) {
				scriptStone.TakeDamageByLaser (dmgDroneMini);
			}
		}
	}

	public void SetLevelLaze (bool sp = false) {
		// Gives the child laser the fixed values 11 and ±0.37 when it has one; otherwise nothing
		// happens.
		TwoDLaserPack.LineBasedLaser line = laserObj.GetComponentInChildren<TwoDLaserPack.LineBasedLaser> ();
		if (line != null) {
			line.ActiveSubList (11);
			line.SetArcY (-0.37f, 0.37f);
		}
	}

	/// <summary>
	/// At level 6 and above the left bolt searches from 1 unit left; below that, from the centre.
	/// Damage is applied once on the hit, to an Enemy first or else a Stone, and the bolt is then
	/// redrawn by Update until the 0.3 s wait ends.
	/// </summary>
	private IEnumerator FireMiniShip5_Left () {
		if (levelPower >= 6) {
			hit = Physics2D.CircleCast (mTrans.position + Vector3.left, 7.2f, mTrans.up, 12.8f, this.maskCheck);
		} else {
			hit = Physics2D.CircleCast (mTrans.position, 7.2f, mTrans.up, 12.8f, this.maskCheck);
		}
		if (hit.collider != null) {
			targetEnemy = hit.collider.gameObject;
			lrThunderLeft.positionCount = 2;
			thunderObjLeft.SetActive (true);
			if (targetEnemy.GetComponent<Enemy> () != null) {
				targetEnemy.GetComponent<Enemy> ().TakeDame ((int) damage);
			} else if (targetEnemy.GetComponent<Stone> () != null) {
				targetEnemy.GetComponent<Stone> ().TakeDame ((int) damage);
			}
			isFireThunder1 = true;
			SoundManager.Instance.PlaySoundFx (GAMESTATE.SOUND_MINI_5);
		} else {
			// Clearing the target here matters because Update checks it while isFireThunder1 is
			// still true from an earlier bolt.
			targetEnemy = null;
		}
		yield return waitFire;
		// StopThunder clears both sides, not just this one.
		StopThunder ();
	}

	private IEnumerator FireMiniShip5_Right () {
		// Same as the left bolt, but it always searches from 1 unit right and writes the second
		// set of fields.
		hit2 = Physics2D.CircleCast (mTrans.position + Vector3.right, 7.2f, mTrans.up, 12.8f, this.maskCheck);
		if (hit2.collider != null) {
			targetEnemy2 = hit2.collider.gameObject;
			lrThunderRight.positionCount = 2;
			thunderObjRight.SetActive (true);
			if (targetEnemy2.GetComponent<Enemy> () != null) {
				targetEnemy2.GetComponent<Enemy> ().TakeDame ((int) damage);
			} else if (targetEnemy2.GetComponent<Stone> () != null) {
				targetEnemy2.GetComponent<Stone> ().TakeDame ((int) damage);
			}
			isFireThunder2 = true;
			SoundManager.Instance.PlaySoundFx (GAMESTATE.SOUND_MINI_5);
		} else {
			targetEnemy2 = null;
		}
		yield return waitFire;
		StopThunder ();
	}

	/// <summary>
	/// A side's flag is cleared only if its object is active; a side that is already hidden is left
	/// alone.
	/// </summary>
	private void StopThunder () {
		if (thunderObjLeft.activeInHierarchy) {
			lrThunderLeft.positionCount = 0;
			thunderObjLeft.SetActive (false);
			isFireThunder1 = false;
		}
		if (thunderObjRight.activeInHierarchy) {
			lrThunderRight.positionCount = 0;
			thunderObjRight.SetActive (false);
			isFireThunder2 = false;
		}
	}

	/// <summary>
	/// After 0.3 s this fires one aimed bullet at the two lowest tiers, or otherwise two bullets
	/// 0.1 left and right, each aimed with its own side sweep.
	/// </summary>
	private IEnumerator FireMiniShip6 () {
		yield return waitFire;
		posFire = mTrans.position;
		// The comparison uses State_Miniship's numeric order.
		if (this.stateMini <= State_Miniship.STATE2) {
			FireMiniShip6 (posFire, 0, getDirCenter ());
		} else {
			posFireSub.Set (0.1f, 0, 0);
			FireMiniShip6 (posFire - posFireSub, -90, getDirLeft ());
			posFireSub.Set (0.1f, 0, 0);
			FireMiniShip6 (posFire + posFireSub, 90, getDirRight ());
		}
	}

	private void FireMiniShip6 (Vector3 posFire, float rot, Transform dir) {
		SoundManager.Instance.PlaySoundFx (GAMESTATE.SOUND_MINI_1_2);
		BulletController bull = PoolUtils.Spawn<BulletController> ("BullPlayer", posFire, Quaternion.Euler (Vector3.zero));
		// The target from the sweep is passed in and may be null when nothing was found.
		bull.setBullMini (3, 8, damage, speedFire, dir);
	}
}
