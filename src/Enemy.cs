/*
 * Drives one enemy or boss: its health, its shots, a shield that turns on and off, a
 * dive-and-return "fast attack", and what it leaves behind when it dies. Pooled enemies are set up
 * by SetInfo and then StartNew, which derives maxHp and rolls the per-spawn chances of a dive or a
 * death shot; bosses set their bar and mini-ship timer in Start. Bullets, lasers and shield balls
 * each lower hp, start the hit bounce through TakeDmg and then run the death sequence. Bosses
 * destroy their parent object when they die; all other enemies go back to the pool through Des.
 * Much of the state (boosters, quest flags, score, kill counts) lives in static managers shared by
 * every enemy.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;

public class Enemy : MonoBehaviour
{
	public SpriteRenderer sprBody;
	public SpriteRenderer sprLeft;
	public SpriteRenderer sprRight;
	/// <summary>
	/// Current health; the boss bar and percentage damage read it against maxHp, so maxHp must be
	/// nonzero for bosses.
	/// </summary>
	public float hp;
	public float maxHp;
	private UbhSpaceship spaceShip;
	/// <summary>
	/// SetInfo turns this on; Drop() then rewrites it from whether BonusController.GetRandomType
	/// found a type.
	/// </summary>
	public bool dropBonus              = false;
	public int percentBonus;
	/// <summary>
	/// True while the hit-bounce tween runs, so that further hits don't stack another DOLocalJump
	/// until EndTake clears it.
	/// </summary>
	[HideInInspector]public bool checkTake = false;
	public int pointForDie;

	public bool boss            = false;
	public bool BossWorld       = false;
	public bool enemy18         = false;
	public float timeDelayAnim  = 0;

	public GameObject hpBoss;

	public float speedBullet;
	public float delayStartFire;
	public bool isFire;
	public bool isLoop;
	public float timeLoop;

	[Header ("Shield")]
	public bool isShield;
	public float delayTimeShield;
	public GameObject objShield;
	/// <summary>
	/// Set only during the fast-attack dive; it blocks bullet hits, while lasers check whether
	/// objShield is active instead.
	/// </summary>
	bool protectByShield;

	public bool enemyOld;
	public int typeEnemy = 0;

	/// <summary>
	/// Fraction taken off enemy bullet speed; Awake reads it once from the saved card level.
	/// </summary>
	private float speedSlowPer = 0;

	float randomTimeShot = 0;

	private Transform mTransform;
	private PlayerController mPlayerController;
	private Animator mAnimator;
	EnemyFly eFly;

	private static int checkTypeDuration = 0;
	[Header ("Special Attack")]
	public bool isFast = false;
	/// <summary>
	/// Length of the red warning phase before a dive, in seconds.
	/// </summary>
	float delayFastAttack = 1f;
	WaitForSeconds waitFastAttack;
	WaitForSeconds waitStartFastAttack;
	/// <summary>
	/// Wait before each dive, rolled once per instance in Awake, between 3 and 6 seconds.
	/// </summary>
	float loopFastAttack;
	WaitForSeconds waitDelayShield;

	/// <summary>
	/// Local position the enemy jumps to after diving off-screen, before it glides back to
	/// posReturn.
	/// </summary>
	public Vector3 posReFastAttack;
	public Color red;
	public Color white;
	public Transform posReturn;
	Vector3 posReturnUpdate;
	/// <summary>
	/// While true, Update keeps tweening the enemy toward posReturn.
	/// </summary>
	private bool isCheckReturn = false;

	EnemySpecial enemySpecial;

	private Transform hpTransform;
	private Coroutine ICheckUpdateHP;
	public BossMove bossMove;

	/// <summary>
	/// Both tables are indexed by activeTourCP - 1, so activeTourCP has to be 1..6 here and 1..5
	/// for the tournament table; each entry times the wave gives a percent chance.
	/// </summary>
	private float[] percentSpecialPVP = { 0.5f, 0.6f, 0.7f, 0.8f, 0.9f, 1.0f };
	private float[] percentSpecialTour = { 0.2f, 0.25f, 0.3f, 0.35f, 0.4f };

	private float maxRandomFire = 0f;
	private float maxFastAttack = 0f;
	/// <summary>
	/// A value of -1 means no roll was made this spawn; outside special mode, Des uses this to skip
	/// the death shot.
	/// </summary>
	float randomFireSpecial = -1f;
	float randomFastAttack = -1f;
	float randomFireEndless = -1f;
	int waveIndex;

	public GameObject fxFire;
	public UbhShotCtrl fireSpecial;

	float randomSpawnQuest = 0f;
	int randomQuestBoss = 0;
	/// <summary>
	/// Holds two things: for bosses, the seconds to wait before the next mini spawn (1..50); for
	/// other enemies, a percent roll.
	/// </summary>
	int randomMini = 0;
	int bonusMini = 0;
	/// <summary>
	/// AllowMiniShipByBoss sets this after its wait; the next hit on the boss spawns a mini bonus
	/// and restarts the timer.
	/// </summary>
	bool isAllowSpawn = false;

	/// <summary>
	/// Percent chances of a quest drop, compared with rolls in [0, 101); both are computed in
	/// Start.
	/// </summary>
	float dropQuestEnemy = 0;
	float dropQuestBoss = 0;

	private Coroutine waitFastAttackCoroutine;
	float distanceToPlayer = 0f;

	WaitForSeconds waitSpawnMini;

	/// <summary>
	/// Caches components. A boss in boss-world mode takes hp and maxHp from the shared
	/// GAMESTATE.bossWorld, so it starts at the world boss's current health.
	/// </summary>
	void Awake ()
	{
		mTransform = transform;
		mPlayerController = PlayerController.Instance;
		mAnimator = mTransform.GetComponentInChildren<Animator> ();
		eFly = GetComponent<EnemyFly> ();
		// A boss must have hpBoss assigned, or this line fails.
		if (boss) {
			hpTransform = hpBoss.transform;
			if (BossWorld) {
				hp = GAMESTATE.bossWorld.currHp;
				maxHp = GAMESTATE.bossWorld.startHp;
			}
		}
		loopFastAttack = Random.Range (3f, 6f);

		// Card levels 1 to 4 map to a 10%–25% slowdown; a missing key reads as 0 and so does any
		// other value, leaving no slowdown.
		switch (PlayerPrefs.GetInt ("CardSnowBullet",0)) {
		case 1:
			speedSlowPer = 0.1f;
			break;
		case 2:
			speedSlowPer = 0.15f;
			break;
		case 3:
			speedSlowPer = 0.2f;
			break;
		case 4:
			speedSlowPer = 0.25f;
			break;
		default:
			break;
		}
	}


	/// <summary>
	/// Runs again on each reuse from the pool. It undoes the red tint and the 1.2 scale that a fast
	/// attack may have left behind.
	/// </summary>
	void OnEnable ()
	{
		if (boss) {
			ICheckUpdateHP = StartCoroutine (CheckUpdateHP ());
		}
		// Only sprBody is null-checked; sprLeft and sprRight are expected to be set whenever
		// sprBody is.
		if (sprBody != null && sprBody.color != white) {
			sprBody.color = white;
			sprLeft.color = white;
			sprRight.color = white;
		}
		if (!enemy18 && !boss) {
			mTransform.localScale = Vector3.one;
		}

	}

	/// <summary>
	/// The boss HP coroutine is started in OnEnable, so it is stopped here each time the object is
	/// turned off.
	/// </summary>
	void OnDisable ()
	{
		if (waitFastAttackCoroutine != null) {
			StopCoroutine (waitFastAttackCoroutine);
		}
		if (boss) {
			StopCoroutine (ICheckUpdateHP);
		}
	}

	/// <summary>
	/// Runs once per instance; when a pooled enemy is reused, StartNew does the per-spawn setup
	/// instead.
	/// </summary>
	void Start ()
	{
		waitStartFastAttack = new WaitForSeconds (0.4f);
		waitFastAttack = new WaitForSeconds (delayFastAttack);
		// Example: a dropRateQuest of 2 gives 3 + 0.45 * 2 = 3.9 percent.
		dropQuestEnemy = 3 + (2*0.15f + 0.15f) * ItemManager.dropRateQuest; 
		// Example: a dropRateQuest of 2 gives about 50 + 15 = 65 percent.
		dropQuestBoss = 50 + 7.5000005f * ItemManager.dropRateQuest;
		bossMove = GetComponent<BossMove> ();
		// Only objects that carry BossMove add to SpawnEnemy.count here.
		if (bossMove != null) {
			SpawnEnemy.count++;
		}
		enemySpecial = gameObject.GetComponent<EnemySpecial> ();
		checkTake = false;

		if (boss) {
			waitDelayShield = new WaitForSeconds (delayTimeShield);

			if (isShield) {
				StartCoroutine (WaitDelayShield ());
			}

			spaceShip = GetComponent<UbhSpaceship> ();

			//hp after finish updating spaceship data
			if (!BossWorld) {
				maxHp = hp;
			}
			// Integer Range excludes its maximum, so the first mini-ship window is 1 to 50
			// seconds.
			randomMini = Random.Range (1, 51);
			StartCoroutine (AllowMiniShipByBoss ());
		}

		// A timeDelayAnim of 0 means "use the default upper bound of 2 seconds" for the animation
		// start delay.
		if (timeDelayAnim == 0)
			Invoke ("StartAnim", Random.Range (.7f, 2f));
		else
			Invoke ("StartAnim", Random.Range (.7f, timeDelayAnim));
	}

	/// <summary>
	/// Called from outside and again at the end of each dive, which makes the attack loop.
	/// StartCoroutine can't run on an inactive object, hence the activeInHierarchy check.
	/// </summary>
	public void StartFastAttack ()
	{
		if (isFast && gameObject.activeInHierarchy)
			StartCoroutine (WaitStartFastAttack ());
	}

	/// <summary>
	/// Clears isCheckReturn so Update stops pulling the enemy toward posReturn while it dives.
	/// </summary>
	IEnumerator WaitStartFastAttack ()
	{
		yield return waitStartFastAttack;
		isCheckReturn = false;
		waitFastAttackCoroutine = StartCoroutine (WaitFastAttack ());
	}

	/// <summary>
	/// Shows the shield for delayTimeShield, hides it for the same time, then starts itself again.
	/// The loop ends only when coroutines are stopped (Des, or the object being turned off).
	/// </summary>
	IEnumerator WaitDelayShield ()
	{
		yield return waitDelayShield;
		objShield.SetActive (true);

		yield return waitDelayShield;
		objShield.SetActive (false);
		StartCoroutine (WaitDelayShield ());
	}

	/// <summary>
	/// Returns the hp left. If hp is already 0, it returns at once, so CheckDie runs only once.
	/// Example: hp 30 and damage 50 set hp to 0 and start the death sequence.
	/// </summary>
	public float TakeDame (int damage)
	{
		if (hp <= 0) {
			return hp;
		}
		hp -= damage;
		if (hp <= 0) {
			hp = 0;
			CheckDie ();
		}
		return hp;
	}

	/// <summary>
	/// Sets maxHp to the new hp, so the health bar reads full after the raise.
	/// </summary>
	public void UpHp (int hpUp)
	{
		hp += hpUp;
		maxHp = hp;
	}

	/// <summary>
	/// Per-spawn reset for a pooled enemy. Call it after SetInfo, because maxHp is worked out from
	/// the hp that SetInfo stores.
	/// </summary>
	public void StartNew (float timeFlyEnd, int color = 0)
	{
		maxHp = hp;
		// The hp rises with the difficulty and the wave. Example: hp 100, difficulty 2, wave 3
		// gives 100 + 0.15 * 2 * 3 * 100 = 190.
		maxHp = maxHp + 0.15f * GameManager.difficultLevelCampaign * LevelManager.Instance.GetWave () * maxHp;
		// With a special skin, the 190 from the example becomes 218.5.
		if (ItemManager.isSpecialSkin) {
			maxHp += maxHp * 0.15f;
		}
		hp = maxHp;
		// Expects an ImageChange on the first child of the first child; typeEnemy picks the look.
		mTransform.GetChild (0).GetChild (0).GetComponent<ImageChange> ().ChangeAll (typeEnemy, false);

		if (timeDelayAnim == 0)
			Invoke ("StartAnim", Random.Range (.7f, 2f));
		else
			Invoke ("StartAnim", Random.Range (.7f, timeDelayAnim));

		if (isFire)
			StartCoroutine (StartFire (timeFlyEnd));

		if (objShield.activeInHierarchy) {
			objShield.SetActive (false);
		}

		// Rebuilt each spawn because SetInfo may have changed delayTimeShield.
		waitDelayShield = new WaitForSeconds (delayTimeShield);
		if (isShield) {
			StartCoroutine (WaitDelayShield ());
		}

		maxRandomFire = 0f;
		maxFastAttack = 0f;
		randomFireSpecial = -1f;
		randomFastAttack = -1f;


		isFast = false;
		isCheckReturn = false;
		waveIndex = LevelManager.Instance.GetWave ();
		// Sets the percent chances for this spawn. In campaign, difficulty 1 gives a 7% death
		// shot; difficulty 2 gives 14% each for a death shot and a dive.
		if (GameManager.Instance.isCampaign) {
			if (GameManager.difficultLevelCampaign == 1) {
				maxRandomFire = 7f;
			} else if (GameManager.difficultLevelCampaign == 2) {
				maxRandomFire = 14f;
				maxFastAttack = 14f;
			}
		} else if (GameManager.Instance.fourPvP || GameManager.Instance.multiPlayer) {
			// Example: activeTourCP 3 in wave 10 gives 0.7 * 10 = 7 percent for each.
			maxFastAttack = percentSpecialPVP [(int)ItemManager.activeTourCP - 1] * waveIndex;
			maxRandomFire = percentSpecialPVP [(int)ItemManager.activeTourCP - 1] * waveIndex;
		} else if (GameManager.Instance.isTournament) {
			maxRandomFire = percentSpecialTour [(int)ItemManager.activeTourCP - 1] * waveIndex;
			if (maxRandomFire > 30) {
				maxRandomFire = 30;
			}
		} else if (GameManager.Instance.endless) {
			// Example: wave 50 gives 5 percent; the cap of 20 is reached at wave 200.
			maxFastAttack = 0.1f * LevelManager.Instance.GetWave ();
			if (maxFastAttack > 20) {
				maxFastAttack = 20;
			}

			maxRandomFire = 0.1f * LevelManager.Instance.GetWave ();
			if (maxRandomFire > 20) {
				maxRandomFire = 20;
			}
		}

		// Special mode skips these rolls; Des makes its own death-shot roll there.
		if (ItemManager.isSpecialMode == false) {
			if (maxRandomFire != 0) {
				// Rolls in [0, 101). fxFire marks an enemy that will shoot when it is removed (see
				// Des).
				randomFireSpecial = Random.Range (0f, 101f);
				if (randomFireSpecial <= maxRandomFire && randomFireSpecial != -1f) {
					fxFire.SetActive (true);
				}


			}

			if (maxFastAttack != 0) {
				randomFastAttack = Random.Range (0f, 101f);
				if (randomFastAttack <= maxFastAttack) {
					isFast = true;
				}
			}
		}
	}


	/// <summary>
	/// One dive. It waits, grows and turns red for a second, turns back, raises the shield, drops
	/// below the screen, jumps to posReFastAttack and glides back to posReturn. Each tween's
	/// OnComplete starts the next step.
	/// </summary>
	IEnumerator WaitFastAttack ()
	{
		yield return new WaitForSeconds (loopFastAttack);
		mTransform.DOScale (1.2f, 1f);
		sprBody.DOColor (red, 1f);

		sprLeft.DOColor (red, 1f);

		sprRight.DOColor (red, 1f);

		yield return waitFastAttack;

		sprBody.DOColor (white, 0.2f);

		sprLeft.DOColor (white, 0.2f);

		sprRight.DOColor (white, 0.2f);


		mTransform.DOScale (1, 0.2f);
		// The shield and protectByShield make bullets pass through for the whole dive and return.
		objShield.SetActive (true);
		protectByShield = true;

		mTransform.DOMoveY (-8, 0.8f).SetEase (Ease.InCubic).OnComplete (() => {
			mTransform.localPosition = posReFastAttack;
			mTransform.DOMove (posReturn.position, 1.5f).SetEase (Ease.InOutSine).OnComplete (() => {
				isCheckReturn = true;
				protectByShield = false;
				objShield.SetActive (false);
				// If the return point is outside x in [-4, 4], the enemy is despawned through Des
				// instead of diving again.
				if (posReturn.position.x < -4 || posReturn.position.x > 4) {
					Des ();
				} else {
					StartFastAttack ();
				}
			});
		});
	}

	/// <summary>
	/// While isCheckReturn is set, it compares the local x with the world x of posReturn and starts
	/// a new 0.2-second tween on every frame that they differ.
	/// </summary>
	void Update ()
	{
		if (isCheckReturn) {
			if (mTransform.localPosition.x != posReturn.position.x) {
				mTransform.DOMove (posReturn.position, 0.2f).SetEase (Ease.InOutSine);

			}
		}
	}

	/// <summary>
	/// Waits the fly-in time plus delayStartFire, then fires once or starts the repeating fire.
	/// </summary>
	IEnumerator StartFire (float delaytime)
	{
		yield return new WaitForSeconds (delayStartFire + delaytime);
		if (isLoop) {
			FireLoop ();
		} else {
			Fire ();
		}
	}

	/// <summary>
	/// Loads spawn data into a pooled enemy. StartNew must follow it, because StartNew builds
	/// maxHp, the shield timer and the firing from these fields.
	/// </summary>
	public void SetInfo (int hp, int percentDrop, int point, float delayFireStart, float speedBullet, bool isFire, bool isLoop, float timeLoop, bool isShield, float timeDelayShield, int typeEnemy = 0, float randomTimeShot = 0)
	{
		this.hp = hp;
		dropBonus = true;
		percentBonus = percentDrop;
		pointForDie = point;
		this.speedBullet = speedBullet;
		this.isFire = isFire;
		this.isLoop = isLoop;
		this.timeLoop = timeLoop;
		this.isShield = isShield;
		delayTimeShield = timeDelayShield;
		this.timeLoop = timeLoop;
		delayStartFire = delayFireStart;
		this.typeEnemy = typeEnemy;
		checkTake = false;

		// Gives each enemy its own shot-timing offset in (-randomTimeShot, randomTimeShot).
		if (randomTimeShot != 0) {
			this.randomTimeShot = Random.Range (-randomTimeShot, randomTimeShot);
		} else {
			this.randomTimeShot = 0;
		}
		// Example: timeLoop 1.5 with randomTimeShot 0.3 gives 1.8, which is under 2, so timeLoop
		// becomes 1.7.
		if (timeLoop + randomTimeShot < 2f && randomTimeShot != 0) {
			this.timeLoop = 2f - randomTimeShot;
		}
	}

	//ban
	void Fire ()
	{
		// Bullet speed grows by (2 * difficulty + 1) / 10 and shrinks by speedSlowPer. Example:
		// speedBullet 4, difficulty 2, slow 0.1 gives 4 + 2 - 0.4 = 5.6.
		EBull bullet = PoolUtils.Spawn<EBull> ("BullEnemy", mTransform.position, Quaternion.identity, null);
		bullet.speed = speedBullet + ((GameManager.difficultLevelCampaign * 2 + 1) / 10f) * speedBullet - speedBullet * speedSlowPer;
	}

	/// <summary>
	/// The fire period is timeLoop plus this enemy's offset, kept above zero; CancelInvoke in Des
	/// stops it.
	/// </summary>
	void FireLoop ()
	{
		float timeLoopPass = timeLoop + randomTimeShot;
		if (timeLoopPass < 0.00001f) {
			timeLoopPass = 0.00001f;
		}
		InvokeRepeating ("Fire", 0, timeLoopPass);
	}

	void StartAnim ()
	{
		if (mAnimator != null)
			mAnimator.SetInteger ("state", 1);
	}

	/// <summary>
	/// Every frame, it scales the boss bar's x by hp / maxHp. Example: 250 of 1000 gives 0.25. It
	/// clamps negative hp to 0 first.
	/// </summary>
	public IEnumerator CheckUpdateHP ()
	{
		while (true) {
			yield return null;
			if (hp < 0) {
				hp = 0;
			}
			hpTransform.localScale = new Vector3 (hp / maxHp, 1, 1);
		}
	}

	/// <summary>
	/// Copies only health and reward fields, not firing or shield settings.
	/// </summary>
	public void SetAll (Enemy ene)
	{
		this.hp = ene.hp;
		this.dropBonus = ene.dropBonus;
		this.percentBonus = ene.percentBonus;
		this.pointForDie = ene.pointForDie;
	}

	private static string ANIM_DAMAGE_TRIGGER = "Damage";

	/// <summary>
	/// An active shield blocks the hit completely. For bosses, a nonzero dmgPercentagePerBoss
	/// replaces dmg with a share of maxHp. Example: maxHp 2000 at 5 gives 100.
	/// </summary>
	public void TakeDamageByLazer (float dmg, float dmgPercentagePerBoss = 0)
	{
		if (objShield != null && objShield.activeInHierarchy) {
			return;
		}
		if (!gameObject.activeSelf || hp <= 0) {
			return;
		}
		if (eFly != null) {
			eFly.TakeDmg ();
		}

		float dmgPercent = maxHp * dmgPercentagePerBoss / 100;
		if (boss && dmgPercent != 0) {
			dmg = dmgPercent;
		}
		hp -= dmg;
		// Boss-world damage is also added to the shared per-turn total.
		if (BossWorld) {
			ItemManager.totalDameInTurn = dmg + ItemManager.totalDameInTurn;
		}
		if (!checkTake) {
			TakeDmg ();
		}

		// The boss's mini spawn is unlocked by time and spent on the next hit.
		if (isAllowSpawn) {
			SpawnMiniByBoss ();
			randomMini = Random.Range (1, 51);
			StartCoroutine (AllowMiniShipByBoss ());
			isAllowSpawn = false;
		}

		// Same death sequence as CheckDie.
		if (hp <= 0) {
			SpawnQuest ();
			SpawnMiniship ();

			if (GameManager.Instance.endless || GameManager.Instance.isEvent || GameManager.Instance.isTournament) {
				if (UIGameplay.instance.scoreController != null) {
					UIGameplay.instance.scoreController.AddPoint (pointForDie);
				}
			}
			if (!boss) {
				if (ItemManager.isSpecialMode == false) {
					PoolUtils.Spawn ("Explosion", mTransform.position, Quaternion.identity);
				} else {
					PoolUtils.Spawn ("ExplosionSpecial", mTransform.position, Quaternion.identity);

				}
			} else {
				spaceShip.Explosion ();
			}

			if (boss && GameObject.Find ("BossKill")) {
				SoundManager.Instance.PlaySoundFx (GAMESTATE.SOUND_ENEMY_DIE);
			} else {
				SoundManager.Instance.PlaySoundFx (GAMESTATE.SOUND_ENEMY_DIE);
			}
			// A pending power-up or super-power booster drops from the next enemy killed and
			// clears its flag; it comes before the normal bonus drop.
			if (ItemManager.powerUp) {
				Drop ((int)TypeSpaceShip.POWER_UP);
				ItemManager.powerUp = false;
				AchivermentManager.coutBoosterUse++;
				AchivermentManager.Instance.UpdateData ();
				DailyQuestManager.UpdateData (1, TypeDailyQuest.OTHER, (int)TypeDataDailyQuestOhter.BOOSTER_USE);
			} else if (ItemManager.superPower) {
				Drop ((int)TypeSpaceShip.SUPER_POWER);
				ItemManager.superPower = false;
				AchivermentManager.coutBoosterUse++;
				AchivermentManager.Instance.UpdateData ();
				DailyQuestManager.UpdateData (1, TypeDailyQuest.OTHER, (int)TypeDataDailyQuestOhter.BOOSTER_USE);
			} else if (dropBonus) {
				Drop ();
			}
			if (boss) {
				AchivermentManager.timesKillboss++;
				AchivermentManager.Instance.UpdateData ();
				if (GameManager.Instance.endless) {
					DailyQuestManager.UpdateData (1, TypeDailyQuest.ENDLESS, 13);
				}
				// A boss destroys its parent object outright, since Des returns early for bosses.
				GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<CameraFollow> ().ShakeCamera ();
				Destroy (mTransform.parent.gameObject);
				GameManager.Instance.DropCrystal ();
			} else {
				Des ();
			}
		}
	}

	/// <summary>
	/// The three tags are checked on their own, one after another; bullets count only while
	/// playing, with the enemy alive and not diving under its shield.
	/// </summary>
	void OnTriggerEnter2D (Collider2D c)
	{
		if (c.CompareTag ("bull") && (GameManager.state == GameManager.State.Playing) 
            && hp > 0
		    && !protectByShield ) {
			DoCollideWithBullet(c);
            
		}

		// A ship-10 shield ball is used up on contact: objects with BossMove take its dmg, and any
		// other enemy is despawned at once.
		if (c.CompareTag ("protect10")) {
            PoolUtils.Spawn("Explosion", mTransform.position, Quaternion.identity);
			c.gameObject.SetActive (false);
			Player.Instance.ship10Controller.countBall--;
			Player.Instance.ship10Controller.CheckBallState ();
			if (bossMove != null) {
				BallProtectShip10 curBallShip10 = c.gameObject.GetComponent<BallProtectShip10> ();
				hp = hp - curBallShip10.dmg;
				if (!checkTake) {
					TakeDmg ();
				}
				CheckDie ();
			} else {
				Des ();
			}
		}

		// The clear-all trigger removes ordinary enemies but not objects with BossMove.
		if (c.CompareTag ("destroyall") && bossMove == null) {
			if (ItemManager.isSpecialMode == false) {
				PoolUtils.Spawn ("Explosion", mTransform.position, Quaternion.identity);
			} else {
				PoolUtils.Spawn ("ExplosionSpecial", mTransform.position, Quaternion.identity);

			}
			Des ();
		}

	}

	/// <summary>
	/// Picks the damage by weapon type, applies it, plays the hit effect, starts the bounce, checks
	/// for death, and then decides whether the bullet is used up.
	/// </summary>
	void DoCollideWithBullet(Collider2D c)
	{
        BulletController b = c.gameObject.GetComponent<BulletController>();
        // LIGHT_X bullets use a flat per-enemy value, plain dmg, or a percentage of maxHp,
        // depending on which fields are nonzero.
        if (PlayerController.Instance.typeBull == (int)TypeBull.LIGHT_X)
        {
            if (b.dmgPercentagePerEnemy == 0 && b.dmgPercentagePerBoss == 0)
            {
                if (!boss && b.dmgPerEnemy != 0)
                {
                    hp = hp - b.dmgPerEnemy;
                }
                else
                {
                    hp = hp - b.dmg;
                    if (BossWorld)
                    {
                        ItemManager.totalDameInTurn = b.dmg + ItemManager.totalDameInTurn;
                    }
                }
            }
            else
            {
                float dmgPercentage = 0;
                if (boss)
                {
                    // Example: dmgPercentagePerBoss 2 against maxHp 5000 gives 100, which
                    // CalculateCardDamage may then change through the ref.
                    dmgPercentage = (b.dmgPercentagePerBoss * maxHp) / 100;
                }
                else
                {
                    dmgPercentage = (b.dmgPercentagePerEnemy * maxHp) / 100;
                }

                BulletController.CalculateCardDamage(ref dmgPercentage);


                hp -= dmgPercentage;
                if (BossWorld)
                {
                    ItemManager.totalDameInTurn = dmgPercentage + ItemManager.totalDameInTurn;
                }
            }
        }
        else if (PlayerController.Instance.typeBull == 9)
        {
            if (!boss)
            {
                hp = hp - b.dmg;
            }
            else
            {
                hp = hp - b.dmg ;
                if (BossWorld)
                {
                    ItemManager.totalDameInTurn = b.dmg + ItemManager.totalDameInTurn;
                }
            }
        }
        else
        {
            hp = hp - b.dmg;
            if (BossWorld)
            {
                ItemManager.totalDameInTurn = b.dmg + ItemManager.totalDameInTurn;
            }
        }

        // Bosses and enemy18 show the heavier hit effects at the bullet's position.
        if (boss)
        {
            if (PlayerController.Instance.typeBull == (int)TypeBull.LIGHT_X)
            {
                PoolUtils.Spawn("EffHitBull8", c.gameObject.transform.position + Vector3.up / 3, Quaternion.identity);
            }
            else if (PlayerController.Instance.typeBull == 6 && ItemManager.indexSkinSpaceship7 == 2)
            {
                PoolUtils.Spawn("EffHitBull8", c.gameObject.transform.position + Vector3.up / 3, Quaternion.identity);   
            }
            else
            {
                PoolUtils.Spawn("EffBossHit", c.gameObject.transform.position + Vector3.up / 3, Quaternion.identity);
            }
        }

        if (enemy18)
        {
            if (PlayerController.Instance.typeBull == (int)TypeBull.LIGHT_X)
            {
                PoolUtils.Spawn("EffHitBull8", c.gameObject.transform.position + Vector3.up / 3, Quaternion.identity);
            }
            else if (PlayerController.Instance.typeBull == 6 && ItemManager.indexSkinSpaceship7 == 2)
            {
                PoolUtils.Spawn("EffHitBull8", c.gameObject.transform.position + Vector3.up / 3, Quaternion.identity);
            }
            else
            {
                PoolUtils.Spawn("EffBossHit", c.gameObject.transform.position + Vector3.up / 3, Quaternion.identity);
            }
        }

        if (!checkTake)
        {
            TakeDmg();
        }

        CheckDie();

        // Same boss mini-ship unlock as in TakeDamageByLazer.
        if (isAllowSpawn)
        {
            SpawnMiniByBoss();
            randomMini = Random.Range(1, 51);
            Debug.Log("randomMini:" + randomMini);
            StartCoroutine(AllowMiniShipByBoss());
            isAllowSpawn = false;
        }
        // Type 31 bullets and skill-10 bullets go on after a hit. On non-bosses, an
        // InvisibleBullet also goes on, with less damage, instead of being destroyed.
        if (boss)
        {
            if (b.GetTypeBullet() != 31 && !b.isSkill10)
            {
                b.Destroy();
            }
        }
        else
        {
            if (b.InvisibleBullet)
            {
                b.DecreaseDamageAfterHitEnemy(30);
            }
            else
            {
                if (b.GetTypeBullet() != 31 && !b.isSkill10)
                {
                    b.Destroy();
                }
                else if (boss && b.GetTypeBullet() != 31 && !b.isSkill10)
                {
                    b.Destroy();
                }
            }
        }
    }

	/// <summary>
	/// Quest drops need save level 4 or more and an available quest, and are off in several modes.
	/// A boss that passes its roll drops two items if a second roll of 0..100 is under 5 (5 of
	/// 101), otherwise one.
	/// </summary>
	private void SpawnQuest ()
	{
		if (PlayerPrefs.GetInt ("Level", 0) < 4)
			return;
		if (!ItemManager.isQuestAvaiable)
			return;
		if (GameManager.Instance.multiPlayer || GameManager.Instance.bossWorld || GameManager.Instance.isEvent || GameManager.Instance.fourPvP || GameManager.levelScene == 0)
			return;
		if (boss) {
			randomSpawnQuest = Random.Range (0f, 101f);
			if (randomSpawnQuest <= dropQuestBoss) {
				randomQuestBoss = Random.Range (0, 101);
				if (randomQuestBoss < 5) {
					PoolUtils.Spawn ("BonusQuest", mTransform.position, Quaternion.identity);
					PoolUtils.Spawn ("BonusQuest", mTransform.position, Quaternion.identity);
				} else {
					PoolUtils.Spawn ("BonusQuest", mTransform.position, Quaternion.identity);
				}
			}
		} else {
			randomSpawnQuest = Random.Range (0f, 101f);
			// Example: a dropQuestEnemy of 3.9 drops when the [0, 101) roll is under 3.9.
			if (randomSpawnQuest < dropQuestEnemy) {
				PoolUtils.Spawn ("BonusQuest", mTransform.position, Quaternion.identity);
			}
		}
	}

	/// <summary>
	/// A non-boss drops a mini-ship bonus when a 0..100 roll is 0 or 1, about 2 in 101; the type
	/// index is 0..countAvaiableMini - 1.
	/// </summary>
	void SpawnMiniship ()
	{
        if (ItemManager.countAvaiableMini == 0)
        {
            return;
        }
		if (GameManager.levelScene == 0 && GameManager.Instance.isCampaign)
			return;
		if (!boss) {
			randomMini = Random.Range (0, 101);
			if (randomMini < 2) {
				bonusMini = Random.Range (0, ItemManager.countAvaiableMini);
				BonusMiniController bonusMiniController = PoolUtils.Spawn<BonusMiniController> ("BonusMini", mTransform.position + Vector3.up / 2, Quaternion.identity);
				bonusMiniController.SetType (bonusMini);
			}
		}
	}

	/// <summary>
	/// Waits randomMini seconds, which for bosses is set to 1..50 before each wait.
	/// </summary>
	IEnumerator AllowMiniShipByBoss ()
	{
		yield return new WaitForSeconds (randomMini);
		isAllowSpawn = true;
	}

	/// <summary>
	/// Same checks as SpawnMiniship, but with no roll: it spawns every time it is called.
	/// </summary>
	void SpawnMiniByBoss ()
	{
		if (!boss)
			return;

        if (ItemManager.countAvaiableMini == 0)
        {
            return;
        }
		if (GameManager.levelScene == 0 && GameManager.Instance.isCampaign)
			return;
		bonusMini = Random.Range (0, ItemManager.countAvaiableMini);
		Debug.Log ("randomMini:" + randomMini);
		BonusMiniController bonusMiniControllerByBoss = PoolUtils.Spawn<BonusMiniController> ("BonusMini", mTransform.position, Quaternion.identity);
		bonusMiniControllerByBoss.SetType (bonusMini);
	}

	/// <summary>
	/// Does nothing while hp is above 0, so callers can run it after every hit.
	/// </summary>
	void CheckDie ()
	{
		if (hp <= 0) {
			SpawnQuest ();
			SpawnMiniship ();

			if (GameManager.Instance.endless || GameManager.Instance.isEvent || GameManager.Instance.isTournament) {
				if (UIGameplay.instance.scoreController != null) {
					UIGameplay.instance.scoreController.AddPoint (pointForDie);
				}
			}
			if (!boss) {
				if (ItemManager.isSpecialMode == false) {
					PoolUtils.Spawn ("Explosion", mTransform.position, Quaternion.identity);
				} else {
					PoolUtils.Spawn ("ExplosionSpecial", mTransform.position, Quaternion.identity);

				}
			} else {
				spaceShip.Explosion ();
			}

			if (boss && GameObject.Find ("BossKill")) {
				SoundManager.Instance.PlaySoundFx (GAMESTATE.SOUND_ENEMY_DIE);
			} else {
				SoundManager.Instance.PlaySoundFx (GAMESTATE.SOUND_ENEMY_DIE);
			}
			if (ItemManager.powerUp) {
				Drop ((int)TypeSpaceShip.POWER_UP);
				ItemManager.powerUp = false;
				AchivermentManager.coutBoosterUse++;
				AchivermentManager.Instance.UpdateData ();
				DailyQuestManager.UpdateData (1, TypeDailyQuest.OTHER, (int)TypeDataDailyQuestOhter.BOOSTER_USE);
			} else if (ItemManager.superPower) {
				Drop ((int)TypeSpaceShip.SUPER_POWER);
				ItemManager.superPower = false;
				AchivermentManager.coutBoosterUse++;
				AchivermentManager.Instance.UpdateData ();
				DailyQuestManager.UpdateData (1, TypeDailyQuest.OTHER, (int)TypeDataDailyQuestOhter.BOOSTER_USE);
			} else if (dropBonus) {
				Drop ();
			}
			if (boss) {
				AchivermentManager.timesKillboss++;
				AchivermentManager.Instance.UpdateData ();
				if (GameManager.Instance.endless) {
					DailyQuestManager.UpdateData (1, TypeDailyQuest.ENDLESS, 13);
				}
				GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<CameraFollow> ().ShakeCamera ();
				Destroy (mTransform.parent.gameObject);
				GameManager.Instance.DropCrystal ();
			} else {
				Des ();
			}
		}
	}

	/// <summary>
	/// Removal path for non-bosses. It is reached on death, from the clear-all trigger, from a
	/// shield-ball hit and after a dive to a return point off the sides; each of these counts as a
	/// kill outside the tutorial.
	/// </summary>
	public void Des ()
	{
		if (boss) {
			return;
		}
		// Puts posReturn back under this enemy at its origin, so it moves with the pooled object.
		if (isFast) {
			posReturn.SetParent (mTransform);
			posReturn.localPosition = Vector3.zero;
		}

		// Stops the shield loop, delayed fire, fast attack and mini-ship timer.
		StopAllCoroutines ();
		if (waitFastAttackCoroutine != null) {
			StopCoroutine (waitFastAttackCoroutine);
		}
		if (!TSingleton<GameContext>.Instance.isTutorial) {
			AchivermentManager.coutChickenKill++;
			AchivermentManager.Instance.UpdateData ();
			DailyQuestManager.UpdateData (1, TypeDailyQuest.CAMPAIN, 4);
		}

		// Enemies marked enemyOld are destroyed, not pooled, and skip the reset below.
		if (enemyOld) {
			Destroy (gameObject);
			return;
		}
		// Cancels the repeating Fire and any StartAnim still waiting.
		CancelInvoke ();
		if (objShield.activeInHierarchy) {
			objShield.SetActive (false);
		}

		if (fxFire != null && fxFire.activeInHierarchy) {
			fxFire.SetActive (false);
		}
		isShield = false;

		// Special mode rolls the death shot here. levelSpecial 1–3 gives 10%, 4–5 gives 15%, 6–8
		// gives 20%, and anything else gives 25%.
		if (ItemManager.isSpecialMode) {
			if (ItemManager.levelSpecial <= 3)
				maxRandomFire = 10f;
			else if (ItemManager.levelSpecial > 3 && ItemManager.levelSpecial <= 5)
				maxRandomFire = 15f;
			else if (ItemManager.levelSpecial >= 6 && ItemManager.levelSpecial <= 8)
				maxRandomFire = 20f;
			else
				maxRandomFire = 25f;
			
			randomFireSpecial = Random.Range (0f, 101f);

			if (randomFireSpecial <= maxRandomFire) {

				distanceToPlayer = Vector3.Distance (mTransform.position, mPlayerController.transform.position);
				// The death shot fires only when the player is more than 3 units away.
				if (distanceToPlayer > 3) {
					fireSpecial.StartShotRoutine ();
				}
			}
		} else if (randomFireSpecial != -1f && randomFireSpecial <= maxRandomFire) {
			distanceToPlayer = Vector3.Distance (mTransform.position, mPlayerController.transform.position);
			if (distanceToPlayer > 3) {
				fireSpecial.StartShotRoutine ();
			}
		}

		// SpawnEnemy.count goes down by one for each enemy despawned here.
		PoolUtils.Despawn (mTransform, true);
		SpawnEnemy.count--;
	}

	/// <summary>
	/// Non-bosses hop 0.1 up and back over 0.2 seconds; EndTake clears checkTake when the hop ends.
	/// </summary>
	void TakeDmg ()
	{
		checkTake = true;	
		if (!boss) {
			mTransform.GetChild (0).DOLocalJump (mTransform.GetChild (0).localPosition, mTransform.GetChild (0).localPosition.y + 0.1f, 1, 0.2f)
                .OnComplete (EndTake);	

			if (mPlayerController.typeBull == (int)TypeBull.LIGHT_X) {
				//Spawn Eff bull 8 - EffHitBull8
				PoolUtils.Spawn ("EffHitBull8", mTransform.position + Vector3.up / 2, Quaternion.identity);
			}
		}
	}

	void EndTake ()
	{
		checkTake = false;
	}





	/// <summary>
	/// Spawns one bonus of the given type at the enemy's position.
	/// </summary>
	void Drop (int type)
	{
		BonusController bonus = PoolUtils.Spawn<BonusController> ("Bonus", transform.position, Quaternion.identity);
		bonus.SetType (type);
		return;
	}


	/// <summary>
	/// Nothing drops during a boss campaign. A GetRandomType result of -1 means there is nothing to
	/// offer, which also clears dropBonus.
	/// </summary>
	void Drop ()
	{

		if (!GameManager.Instance.bossCampaign) {
			int dropType = BonusController.GetRandomType (mPlayerController.typeBull, mPlayerController.levelBull, mPlayerController.minDropBonusDuration);
			dropBonus = dropType != -1;
			if (dropBonus) {
				//drop space ship in wave9
				if (DropBonusTryShip ()) {
					TSingleton<GameContext>.Instance.lastSpawShipTime = Time.realtimeSinceStartup;
					return;
				}

				// A 0..99 roll under percentBonus drops. Example: a percentBonus of 30 gives 30%.
				int dropRoll = Random.Range (0, 100);
				if (dropRoll < percentBonus) {

					// A drop chance of 50 or more splits evenly between a super power and a power-up.
					// Lower chances drop the type chosen above.
					if (percentBonus >= 50) {
						int boostRoll = Random.Range (0, 100);
						BonusController boost = PoolUtils.Spawn<BonusController> ("Bonus", transform.position, Quaternion.identity);
						if (boostRoll < 50) {
							boost.SuperPower ();
						} else {
							boost.SetType ((int)TypeSpaceShip.POWER_UP);
						}
					} else {
						// Records when a ship bonus last appeared, from the real-time clock.
						TSingleton<GameContext>.Instance.lastSpawShipTime = Time.realtimeSinceStartup;
						BonusController bonus = PoolUtils.Spawn<BonusController> ("Bonus", transform.position, Quaternion.identity);
						if (dropType != (int)TypeSpaceShip.REVIVAL) {
                            Debug.Log("Sapce ship  " + (dropType + 1) + " Times Drop " + GAMESTATE.turnDropSpaceShip[dropType]);
						}
						bonus.SetType (dropType);
					}

				}
			}
		}
	}

	//drop space ship
	bool DropBonusTryShip ()
	{
		// In wave 9 of certain levels, it drops a fixed bonus type once. ItemManager.checkDrop
		// stops any repeat until something else resets it.
		if (LevelManager.Instance.GetWave () == 9 && !ItemManager.checkDrop) {
			if (GameManager.levelScene == 5) {
				Drop (3);
				ItemManager.checkDrop = true;
				return true;
			}
			if (GameManager.levelScene == 13) {
				Drop (4);
				ItemManager.checkDrop = true;
				return true;
			}
			if (GameManager.levelScene == 21) {
				Drop (5);
				ItemManager.checkDrop = true;
				return true;
			}
			if (GameManager.levelScene == 29) {
				Drop (6);
				ItemManager.checkDrop = true;
				return true;
			}
			if (GameManager.levelScene == 36) {
				Drop (7);
				ItemManager.checkDrop = true;
				return true;
			}
			if (GameManager.levelScene == 48) {
				Drop (8);
				ItemManager.checkDrop = true;
				return true;
			}
			if (GameManager.levelScene == 61) {
				Drop (9);
				ItemManager.checkDrop = true;
				return true;
			}
		}
		return false;
	}
}
