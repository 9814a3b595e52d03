/*
 * Runs one pooled falling obstacle: a stone, or a chicken enemy when chicken is set. While the
 * game is playing it moves down every frame, and it takes damage from bullet triggers, lasers or
 * direct TakeDame calls. When it dies it adds score, spawns bonus pickups and an explosion effect,
 * and plays a sound. SetInfo sets hp, speed, drop odds and visual type, then calls Init, which
 * also runs on every OnEnable, so the drop roll and maxFireSpecial are worked out again for each
 * spawn from the current game mode and wave. Every removal path ends in Destroy, which may fire a
 * special shot through FireSpecial before the object goes back to the pool.
 */
using UnityEngine;
using DG.Tweening;

public class Stone : MonoBehaviour
{
    /// <summary>
    /// Remaining health. Each damage path runs its death handling once a hit brings this to zero or
    /// below.
    /// </summary>
    public float hp;
    public float speed;
    public GameObject bonus;
    /// <summary>
    /// SetInfo forces this to true, then Init keeps it only if its 0–99 roll does not exceed
    /// percentBonus.
    /// </summary>
    public bool dropBonus;
    /// <summary>
    /// Drop chance out of 100 used by Init. At 50 or more, bullet and TakeDame kills also upgrade
    /// the dropped bonus with SuperPower.
    /// </summary>
    public int percentBonus;
    /// <summary>
    /// When set, Init starts an animation and makes the collider a trigger, and FireSpecial never
    /// fires. Destroy also removes the GameObject outright instead of returning it to the pool.
    /// </summary>
    public bool chicken;
    public int pointForDie;
    /// <summary>
    /// True while the hit hop from TakeDmg is playing, so further hits do not start overlapping
    /// tweens until EndTake clears it.
    /// </summary>
    private bool checkTake = false;

    public GameObject effect;
    /// <summary>
    /// Holds two sprites per type: type t uses index 2t-2 or 2t-1.
    /// </summary>
    public Sprite[] sprites;
    /// <summary>
    /// Indexed by type minus one, like effectSub. Destroy switches off entries 0 to 2, so both
    /// arrays need at least three entries.
    /// </summary>
    public Collider2D[] bCol2D;
    public GameObject[] effectSub;
    /// <summary>
    /// Multiplied by the wave number in PvP and multiplayer, and indexed by
    /// ItemManager.activeTourCP minus one.
    /// </summary>
    private float[] percentSpecialPVP = { .5f, .6f, .7f, .8f, .9f, 1f };
    /// <summary>
    /// Tournament version of the per-wave multipliers, indexed the same way.
    /// </summary>
    private float[] percentSpecialTour = { .2f, .25f, .3f, .35f, .4f };
    PlayerController mPlayerController;
    private Transform mTransform;

    public UbhShotCtrl fireSpecial;
    /// <summary>
    /// Percent threshold checked against FireSpecial's 0–101 roll. Outside special mode, zero means
    /// Destroy never calls FireSpecial.
    /// </summary>
    private float maxFireSpecial;
    /// <summary>
    /// The last FireSpecial roll. It holds -1 until a roll happens in the current spawn, and
    /// SpawnFxExplose treats -1 as "no special explosion".
    /// </summary>
    private float randomFireSpecial = -1f;

    float randomSpawnQuest;
    int randomMini;
    int bonusMini;
    int waveIndex;
    /// <summary>
    /// Threshold for SpawnQuest's roll. For example, a dropRateQuest of 10 gives 2 + 3 = 5, about a
    /// 5 in 101 chance per bullet kill.
    /// </summary>
    float dropQuestRate;

    private void Awake()
    {
        // Cached once per instance, because pooled objects are reused across many spawns.
        mPlayerController = PlayerController.Instance;
        mTransform = transform;
        // Computed only in Awake, so pooled instances keep the rate from when they were created.
        dropQuestRate = 2f + 0.3f * ItemManager.dropRateQuest;
    }

    void OnEnable()
    {
        // Runs the per-spawn rolls each time the pool reactivates this object.
        Init();
    }

    private void Init()
    {
        if (dropBonus == true)
        {
            // The int overload of Random.Range excludes its upper bound, so the roll is 0–99. With
            // percentBonus 30, rolls 0–30 keep the drop: 31 chances in 100.
            int randomPer = Random.Range(0, 100);
            if (randomPer > percentBonus)
            {
                dropBonus = false;
            }
        }
        // Both values are reset so a roll from an earlier life cannot pick this life's shot or
        // explosion.
        maxFireSpecial = 0f;
        randomFireSpecial = -1f;
        if (chicken == true)
        {
            // A random delay of 0.3–2 seconds staggers when chickens start animating.
            Invoke("StartAnim", Random.Range(0.3f, 2f));
            // With a trigger collider, bullets overlap the chicken and reach OnTriggerEnter2D.
            GetComponent<Collider2D>().isTrigger = true;
        }
        else if (GameManager.Instance.isCampaign)
        {
            // Campaign difficulty 1 gives a 5% threshold and difficulty 2 gives 10%. Any other
            // level leaves it at 0, so no shot.
            if (GameManager.difficultLevelCampaign == 1)
            {
                maxFireSpecial = 5f;
            }
            if (GameManager.difficultLevelCampaign == 2)
            {
                maxFireSpecial = 10f;
            }
        }
        else if (ItemManager.isSpecialMode == true)
        {
            maxFireSpecial = 30f;
        }
        else if (GameManager.Instance.fourPvP == true || GameManager.Instance.multiPlayer == true)
        {
            waveIndex = LevelManager.Instance.GetWave();
            // For example, activeTourCP 3 on wave 10 gives 0.7 × 10 = 7. Unlike tournament and
            // endless, this result is not capped.
            maxFireSpecial = percentSpecialPVP[((int)ItemManager.activeTourCP) - 1] * waveIndex;
        }
        else if (GameManager.Instance.isTournament)
        {
            waveIndex = LevelManager.Instance.GetWave();
            // For example, activeTourCP 2 on wave 100 gives 0.25 × 100 = 25, which the next check
            // caps at 20.
            maxFireSpecial = percentSpecialTour[((int)ItemManager.activeTourCP) - 1] * waveIndex;
            if (maxFireSpecial > 20)
            {
                maxFireSpecial = 20f;
            }
        }
        else if (GameManager.Instance.endless == true)
        {
            waveIndex = LevelManager.Instance.GetWave();
            // For example, wave 50 gives 5. From wave 200 on, the value reaches the cap of 20.
            maxFireSpecial = 0.1f * LevelManager.Instance.GetWave();
            if (maxFireSpecial > 20)
            {
                maxFireSpecial = 20f;
            }
        }
    }

    public void UpHp(int hpUp)
    {
        this.hp += hpUp;
    }
    /// <summary>
    /// Called after the pool has spawned the object, so OnEnable has already run Init with old
    /// values. Init runs again at the end so the forced dropBonus is re-rolled against the new
    /// percentBonus.
    /// </summary>
    public void SetInfo(int type, float hp, float speed, bool isDrop, int percentDrop, int point)
    {
        // Health grows with difficulty and wave. For example, base 10 at difficulty 2 on wave 5
        // gives 10 + 0.2 × 2 × 5 × 10 = 30. At difficulty 0 the base value stands.
        this.hp = hp + 0.2f * GameManager.difficultLevelCampaign * LevelManager.Instance.GetWave() * hp;
        this.speed = speed;
        dropBonus = true;
        percentBonus = percentDrop;
        pointForDie = point;
        if (ItemManager.isSpecialMode == false)
        {
            // type is 1-based: type 1 enables collider 0 and effect 0 and picks sprite 0 or 1. In
            // special mode this visual setup is skipped.
            bCol2D[type - 1].enabled = true;
            effectSub[type - 1].SetActive(true);
            int spriteIndex = Random.Range(type * 2 - 2, 2 * type);
            GetComponent<SpriteRenderer>().sprite = sprites[spriteIndex];
        }


        Init();
    }

    void Update()
    {
        if (GameManager.state != GameManager.State.Playing)
        {
            return;
        }
        // Each campaign difficulty level adds 2 units per second to the fall speed.
        mTransform.Translate(Vector3.down * Time.deltaTime * (this.speed + GameManager.difficultLevelCampaign * 2));
        // Below local y -8 the object is recycled with no score, drops or effect.
        if (mTransform.localPosition.y <= -8f)
        {
            Destroy();
        }
    }
    public void TakeDamageByLaser(float dmg)
    {
        // Skipping inactive or already-dead objects stops repeated laser ticks from running the
        // death rewards more than once.
        if (!this.gameObject.activeSelf || hp <= 0)
        {
            return;
        }
        else
        {
            hp -= dmg;
            if (checkTake == false && chicken == true)
            {
                TakeDmg();
            }
            if (hp <= 0)
            {
                if (GameManager.Instance.endless || GameManager.Instance.isEvent || GameManager.Instance.isTournament)
                {
                    if (UIGameplay.instance.scoreController != null)
                        UIGameplay.instance.scoreController.AddPoint(pointForDie);
                }
                // A pending power-up booster takes the place of the normal drop. It is used up
                // here: the flag is cleared and the use is counted for achievements and the daily
                // quest.
                if (ItemManager.powerUp == true)
                {
                    Drop((int)TypeSpaceShip.POWER_UP);
                    ItemManager.powerUp = false;
                    AchivermentManager.coutBoosterUse++;
                    Singleton<AchivermentManager>.Instance.UpdateData();
                    DailyQuestManager.UpdateData(1, TypeDailyQuest.OTHER, (int)TypeDataDailyQuestOhter.BOOSTER_USE);
                }
                else if (ItemManager.superPower == true)
                {
                    Drop((int)TypeSpaceShip.SUPER_POWER);
                    ItemManager.superPower = false;
                    AchivermentManager.coutBoosterUse++;
                    Singleton<AchivermentManager>.Instance.UpdateData();
                    DailyQuestManager.UpdateData(1, TypeDailyQuest.OTHER, (int)TypeDataDailyQuestOhter.BOOSTER_USE);
                }
                else if (dropBonus == true)
                {
                    // Unlike bullet kills, laser kills use GetRandomType, never apply SuperPower,
                    // skip the quest and miniship rolls, and do not count chicken kills.
                    int bonusType = BonusController.GetRandomType(mPlayerController.typeBull, mPlayerController.levelBull, mPlayerController.minDropBonusDuration);
                    // A bonusType of -1 means nothing should drop this time.
                    bool isSpawn = bonusType != -1;
                    if (isSpawn == true)
                    {
                        BonusController bonus = PoolUtils.Spawn<BonusController>("Bonus", mTransform.position, Quaternion.identity);
                        bonus.SetType(bonusType);
                        if (bonusType != (int)TypeSpaceShip.REVIVAL)
                        {
                            Debug.Log("Sapce ship  " + (bonusType + 1) + " Times Drop " + GAMESTATE.turnDropSpaceShip[bonusType]);
                            // Every non-revival drop records the real time of the last ship bonus
                            // spawn.
                            GameContext.Instance.lastSpawShipTime = Time.realtimeSinceStartup;
                        }
                    }
                }
                SpawnFxExplose();
                if (chicken)
                {
                    Singleton<SoundManager>.Instance.PlaySoundFx(GAMESTATE.SOUND_ENEMY_DIE);
                }
                else
                {
                    Singleton<SoundManager>.Instance.PlaySoundFx(GAMESTATE.SOUND_STONE_EXPLOSE);
                }
                Destroy();
            }
        }
    }

    /// <summary>
    /// Only a bullet kill can roll a quest pickup. The checks below require a saved Level of at
    /// least 4 and quests to be available, and they exclude multiplayer, boss world, event and
    /// four-player PvP.
    /// </summary>
    void SpawnQuest()
    {
        if (PlayerPrefs.GetInt("Level", 0) < 4)
        {
            return;
        }
        if (ItemManager.isQuestAvaiable == false)
        {
            return;
        }
        if (GameManager.Instance.multiPlayer == true || GameManager.Instance.bossWorld == true || GameManager.Instance.isEvent || GameManager.Instance.fourPvP)
        {
            return;
        }
        // The float overload of Random.Range includes both ends, so the roll falls in 0–101.
        randomSpawnQuest = UnityEngine.Random.Range(0f, 101f);
        if (randomSpawnQuest < dropQuestRate)
        {
            PoolUtils.Spawn("BonusQuest", mTransform.position, Quaternion.identity);
        }

    }
    void SpawnMiniship()
    {
        if (ItemManager.countAvaiableMini == 0)
        {
            return;
        }
        if (GameManager.levelScene == 0 && GameManager.Instance.isCampaign == true)
        {
            return;
        }
        // The int roll is 0–100, so only 0, 1 and 2 succeed: 3 chances in 101.
        randomMini = UnityEngine.Random.Range(0, 101);
        if (randomMini < 3)
        {
            bonusMini = UnityEngine.Random.Range(0, ItemManager.countAvaiableMini);
            BonusMiniController miniController = PoolUtils.Spawn<BonusMiniController>("BonusMini", mTransform.position, Quaternion.identity);
            miniController.SetType(this.bonusMini);
        }
    }

    /// <summary>
    /// Each tag check below stands alone, so a collider is tested against all three in turn.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D c)
    {
        if (c.CompareTag("destroyall"))
        {
            Destroy();
        }

        // A protect10 collider is used up on contact: it is deactivated, ship10Controller's ball
        // count goes down and its state is refreshed. The object then dies with no score or drop.
        if (c.CompareTag("protect10"))
        {
            c.gameObject.SetActive(false);
            Player.Instance.ship10Controller.countBall--;
            Player.Instance.ship10Controller.CheckBallState();
            SpawnFxExplose();
            if (chicken)
            {
                AchivermentManager.coutChickenKill++;
                Singleton<AchivermentManager>.Instance.UpdateData();
                Singleton<SoundManager>.Instance.PlaySoundFx(GAMESTATE.SOUND_ENEMY_DIE);
            }
            else
            {
                Singleton<SoundManager>.Instance.PlaySoundFx(GAMESTATE.SOUND_STONE_EXPLOSE);
            }
            Destroy();
        }
        // The hp > 0 guard keeps a dead object that has not yet left the scene from running the
        // death logic again on later bullets.
        if (c.gameObject.tag == "bull" && hp > 0)
        {
            BulletController controller = c.gameObject.GetComponent<BulletController>();
            hp -= controller.dmg;
            if (checkTake == false && chicken == true)
            {
                TakeDmg();
            }
            if (hp <= 0)
            {
                SpawnQuest();
                SpawnMiniship();


                if (GameManager.Instance.endless || GameManager.Instance.isEvent || GameManager.Instance.isTournament)
                {
                    if (UIGameplay.instance.scoreController != null)
                        UIGameplay.instance.scoreController.AddPoint(pointForDie);
                }
                if (ItemManager.powerUp == true)
                {
                    Drop((int)TypeSpaceShip.POWER_UP);
                    ItemManager.powerUp = false;
                    AchivermentManager.coutBoosterUse++;
                    Singleton<AchivermentManager>.Instance.UpdateData();
                    DailyQuestManager.UpdateData(1, TypeDailyQuest.OTHER, (int)TypeDataDailyQuestOhter.BOOSTER_USE);
                }
                else if (ItemManager.superPower == true)
                {
                    Drop((int)TypeSpaceShip.SUPER_POWER);
                    ItemManager.superPower = false;
                    AchivermentManager.coutBoosterUse++;
                    Singleton<AchivermentManager>.Instance.UpdateData();
                    DailyQuestManager.UpdateData(1, TypeDailyQuest.OTHER, (int)TypeDataDailyQuestOhter.BOOSTER_USE);
                }
                else if (dropBonus == true)
                {
                    int bonusType = BonusController.GetRandomTypeForStone(mPlayerController.typeBull, mPlayerController.levelBull, mPlayerController.minDropBonusDuration);
                    bool isSpawn = bonusType != -1;
                    if (isSpawn == true)
                    {
                        BonusController bonus = PoolUtils.Spawn<BonusController>("Bonus", mTransform.position, Quaternion.identity);
                        bonus.SetType(bonusType);
                        // A percentBonus of 50 or more upgrades the spawned bonus with SuperPower.
                        if (percentBonus >= 50)
                        {
                            bonus.SuperPower();
                        }
                        if (bonusType != (int)TypeSpaceShip.REVIVAL)
                        {
                            GameContext.Instance.lastSpawShipTime = Time.realtimeSinceStartup;
                        }
                    }
                }
                SpawnFxExplose();
                if (chicken)
                {
                    AchivermentManager.coutChickenKill++;
                    Singleton<AchivermentManager>.Instance.UpdateData();
                    Singleton<SoundManager>.Instance.PlaySoundFx(GAMESTATE.SOUND_ENEMY_DIE);
                }
                else
                {
                    Singleton<SoundManager>.Instance.PlaySoundFx(GAMESTATE.SOUND_STONE_EXPLOSE);
                }
                Destroy();
            }
            // Bullet handling runs whether or not the hit killed. Invisible bullets keep going
            // with their damage reduced by 30, bullets of type 31 and skill-10 bullets are left as
            // they are, and all other bullets are destroyed.
            if (controller.InvisibleBullet == true)
            {
                controller.DecreaseDamageAfterHitEnemy(30);
            }
            else if (controller.GetTypeBullet() != 31 && !controller.isSkill10)
            {
                controller.Destroy();
            }
        }
    }

    /// <summary>
    /// This parameterless overload is the object's own removal. The call with gameObject on the
    /// next lines goes to UnityEngine.Object.Destroy.
    /// </summary>
    private void Destroy()
    {
        if (chicken)
        {
            Destroy(gameObject);
        }
        else
        {
            if (ItemManager.isSpecialMode == true)
            {
                FireSpecial();
            }
            else
            {
                // All three type colliders and effects are switched off so the next SetInfo starts
                // from a blank visual state.
                bCol2D[0].enabled = false;
                bCol2D[1].enabled = false;
                bCol2D[2].enabled = false;
                effectSub[0].SetActive(false);
                effectSub[1].SetActive(false);
                effectSub[2].SetActive(false);
                // Outside special mode, the shot roll happens only when Init set a nonzero
                // threshold.
                if (maxFireSpecial != 0)
                {
                    FireSpecial();
                }
            }
            // FireSpecial already despawned the stone when it fired, so this is a second despawn
            // call in that path; it recycles the stones FireSpecial leaves (below y -4).
            PoolUtils.Despawn(transform);
        }

    }
    /// <summary>
    /// Rolls 0–101 against maxFireSpecial. For example, with a threshold of 10, a roll of 7.3
    /// starts the UbhShotCtrl shot routine and a roll of 55 does not; either way the object is
    /// despawned. Objects below local y -4 return before rolling, so randomFireSpecial keeps the -1
    /// set by Init.
    /// </summary>
    void FireSpecial()
    {
        if (chicken == true)
        {
            return;
        }
        if (transform.localPosition.y < -4)
        {
            return;
        }
        randomFireSpecial = UnityEngine.Random.Range(0f, 101f);
        if (randomFireSpecial <= maxFireSpecial && randomFireSpecial != -1f)
        {
            fireSpecial.StartShotRoutine();
            PoolUtils.Despawn(mTransform, true);
        }
        else
        {
            PoolUtils.Despawn(mTransform, true);
        }
    }
    /// <summary>
    /// Spawns a pooled bonus of a fixed type at the current position; used for booster drops.
    /// </summary>
    private void Drop(int type)
    {
        BonusController bonus = PoolUtils.Spawn<BonusController>("Bonus", transform.position, Quaternion.identity);
        bonus.SetType(type);
    }
    /// <summary>
    /// Direct damage path. On death, hp is clamped to 0 and CheckDie runs, so callers get 0 back
    /// for a kill and the remaining hp otherwise.
    /// </summary>
    public float TakeDame(int damage)
    {
        hp -= damage;
        if (hp <= 0)
        {
            hp = 0;
            CheckDie();
        }

        return hp;
    }
    /// <summary>
    /// Gives the same rewards as a bullet kill except the quest and miniship rolls.
    /// </summary>
    void CheckDie()
    {

        if (GameManager.Instance.endless || GameManager.Instance.isEvent || GameManager.Instance.isTournament)
        {
            if (UIGameplay.instance.scoreController != null)
                UIGameplay.instance.scoreController.AddPoint(pointForDie);
        }
        if (ItemManager.powerUp == true)
        {
            Drop((int)TypeSpaceShip.POWER_UP);
            ItemManager.powerUp = false;
            AchivermentManager.coutBoosterUse++;
            Singleton<AchivermentManager>.Instance.UpdateData();
            DailyQuestManager.UpdateData(1, TypeDailyQuest.OTHER, (int)TypeDataDailyQuestOhter.BOOSTER_USE);
        }
        else if (ItemManager.superPower == true)
        {
            Drop((int)TypeSpaceShip.SUPER_POWER);
            ItemManager.superPower = false;
            AchivermentManager.coutBoosterUse++;
            Singleton<AchivermentManager>.Instance.UpdateData();
            DailyQuestManager.UpdateData(1, TypeDailyQuest.OTHER, (int)TypeDataDailyQuestOhter.BOOSTER_USE);
        }
        else if (dropBonus == true)
        {
            int bonusType = BonusController.GetRandomTypeForStone(mPlayerController.typeBull, mPlayerController.levelBull, mPlayerController.minDropBonusDuration);
            bool isSpawn = bonusType != -1;
            if (isSpawn == true)
            {
                BonusController bonus = PoolUtils.Spawn<BonusController>("Bonus", mTransform.position, Quaternion.identity);
                bonus.SetType(bonusType);
                if (percentBonus >= 50)
                {
                    bonus.SuperPower();
                }
                if (bonusType != (int)TypeSpaceShip.REVIVAL)
                {
                    GameContext.Instance.lastSpawShipTime = Time.realtimeSinceStartup;
                }
            }
        }
        if (chicken)
        {
            AchivermentManager.coutChickenKill++;
            Singleton<AchivermentManager>.Instance.UpdateData();
            Singleton<SoundManager>.Instance.PlaySoundFx(GAMESTATE.SOUND_ENEMY_DIE);
        }
        else
        {
            Singleton<SoundManager>.Instance.PlaySoundFx(GAMESTATE.SOUND_STONE_EXPLOSE);
        }
        // Destroy comes before SpawnFxExplose here, so the explosion choice sees the roll
        // FireSpecial has just made.
        Destroy();
        SpawnFxExplose();
    }
    /// <summary>
    /// The bullet and laser paths call this before Destroy, while randomFireSpecial is still -1
    /// from Init, so they spawn ExStone. CheckDie calls it after Destroy has rolled, so a
    /// successful roll there spawns ExplosionSpecial.
    /// </summary>
    void SpawnFxExplose()
    {
        if (randomFireSpecial != -1f && randomFireSpecial <= maxFireSpecial)
        {
            PoolUtils.Spawn("ExplosionSpecial", transform.position, Quaternion.identity);
            Debug.Log("ExplosionSpecial");
        }
        else
        {
            PoolUtils.Spawn("ExStone", transform.position, Quaternion.identity);
            Debug.Log("ExStone");
        }
    }

    /// <summary>
    /// Plays one 0.2-second hop on the first two children. Only the first child's tween clears
    /// checkTake when it completes. The object needs at least two children.
    /// </summary>
    void TakeDmg()
    {
        checkTake = true;
        transform.GetChild(0).DOLocalJump(transform.GetChild(0).localPosition, transform.GetChild(0).localPosition.y + 0.1f, 1, 0.2f, false).OnComplete(() => EndTake());
        transform.GetChild(1).DOLocalJump(transform.GetChild(1).localPosition, transform.GetChild(1).localPosition.y + 0.1f, 1, 0.2f, false);
        // With the LIGHT_X bullet type, an extra hit effect spawns half a unit above the object.
        if (mPlayerController.typeBull == (int)TypeBull.LIGHT_X)
        {
            PoolUtils.Spawn("EffHitBull8", mTransform.position + Vector3.up / 2, Quaternion.identity);
        }
    }
    void EndTake()
    {
        checkTake = false;
    }
    /// <summary>
    /// Started by name through Invoke in Init. If any child has an Animator, its "state" integer is
    /// set to 1.
    /// </summary>
    void StartAnim()
    {
        if (transform.GetComponentInChildren<Animator>() != null)
        {
            transform.GetComponentInChildren<Animator>().SetInteger("state", 1);
        }
    }
}
