using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Runs the waves of a level and tells the game when it is won.
/// A level prefab (Resources "Level{N}", "LevelSpecial{n}", "DataEvent/Level{n}",
/// "DataBossCampaign/LevelBoss{lv}-{d}", which GameManager instantiates) holds its waves: the
/// root's children that carry SpawnEnemy, in sibling order, built inactive (they are templates);
/// a root that carries SpawnEnemy itself is a one-wave level. A wave prefab of the endless,
/// tournament and PvP runs ("Level{L}-{W}", "DataBossMulti/LevelBoss{L}-{mode}") is one such
/// wave, used as it is. A wave's children are its entries:
/// - an object with an Enemy that is neither a boss nor a BossMove: an enemy from the "Pools"
///   pool prefab of the object's name, flying in to the object's position, with the object's
///   Enemy fields as its data (SetInfo);
/// - any other object, such as a boss holder whose child is the boss (an Enemy with boss and
///   BossMove, which destroys its parent when it dies): a copy is made at its position;
/// - SpawnEnemy.stones: a JSON array of StoneObject rows, each a stone of the pool prefab "Stone"
///   at (x, y) after delayTime seconds.
/// A wave is over when its enemies, bosses and stones are gone; after the last one the level is
/// won. Endless runs have no end: ENDLESS_WAVES waves a level, the last one a boss.
/// </summary>
public class LevelManager : SingletonGame<LevelManager>
{
    const float FLY_IN_TIME = 1f;
    const float WAVE_DELAY = 1f;
    const int ENDLESS_WAVES = 10;
    const int MAX_ENDLESS_BLOCK = 27;

    int wave;
    int numOfWave;
    bool isPvP;
    float waveSeconds;
    int pendingStones;
    readonly List<Enemy> bosses = new List<Enemy>();
    readonly List<Stone> stones = new List<Stone>();

    /// <summary>A campaign, special, event or boss level: its prefab is in the scene a frame after the start.</summary>
    IEnumerator Start()
    {
        yield return null;
        SpawnEnemy first = FindObjectOfType<SpawnEnemy>(true);
        if (first == null)
        {
            yield break;
        }
        List<SpawnEnemy> waves = new List<SpawnEnemy>();
        Transform root = first.transform.parent;
        if (root == null)
        {
            waves.Add(first);
        }
        else
        {
            foreach (Transform child in root)
            {
                SpawnEnemy spawn = child.GetComponent<SpawnEnemy>();
                if (spawn != null)
                {
                    waves.Add(spawn);
                }
            }
        }
        numOfWave = waves.Count;
        SpawnEnemy.count = 0;
        GameManager gm = GameManager.Instance;
        int bossType = gm.bossCampaign ? GameManager.difficultLevelBoss : GameManager.difficultLevelCampaign + 1;
        for (int i = 0; i < waves.Count; i++)
        {
            wave = i + 1;
            yield return RunWave(waves[i], 0f, 0f, GameManager.levelScene / 4, bossType);
        }
        yield return new WaitUntil(() => GameManager.state == GameManager.State.Playing);
        GameManager.state = GameManager.State.WaitWin;
    }

    public void StartEndless()
    {
        Begin(0);
    }

    public void StartFromSaveWave()
    {
        Begin(PlayerPrefs.GetInt("SaveWave", 1) - 1);
    }

    void Begin(int wavesDone)
    {
        StopAllCoroutines();
        bosses.Clear();
        stones.Clear();
        pendingStones = 0;
        SpawnEnemy.count = 0;
        wave = wavesDone;
        StartCoroutine(RunEndless());
    }

    public int GetWave()
    {
        return wave;
    }

    public int GetNumOfWave()
    {
        return numOfWave;
    }

    /// <summary>
    /// Endless, tournament (TournamentLevelGenerator's rounds) or PvP (PvPLevelGenerator's waves,
    /// until the target wave, which PvPGameManager.playerData reports as WinOnReachTarget).
    /// </summary>
    IEnumerator RunEndless()
    {
        GameManager gm = GameManager.Instance;
        isPvP = gm.multiPlayer || gm.fourPvP;
        PvPLevelGenerator pvpLevels = TSingleton<PvPLevelGenerator>.Instance;
        if (gm.isTournament)
        {
            if (TournamentLevelGenerator.Instance == null)
            {
                gameObject.AddComponent<TournamentLevelGenerator>();
            }
            TournamentLevelGenerator.Instance.Init(ItemManager.activeTourCP);
        }
        numOfWave = isPvP ? PvPLevelGenerator.TARGET_MAX_WAVE : gm.isTournament ? 0 : ENDLESS_WAVES;
        if (isPvP)
        {
            PvPGameManager.playerData.winReason = WinReason.WinOnCountdown;
        }
        while (!isPvP || !pvpLevels.IsLevelEnded())
        {
            wave++;
            string path;
            float enemyHp = 0f, bossHp = 0f;
            if (isPvP)
            {
                path = pvpLevels.GetNextWave().ToLevelNamePath();
            }
            else if (gm.isTournament)
            {
                TourLevelInfo info = TournamentLevelGenerator.Instance.GetNextLevelInfo();
                path = info.path;
                enemyHp = info.enemyHP;
                bossHp = info.bossHP;
            }
            else
            {
                path = EndlessWavePath(wave);
                if (wave > PlayerPrefs.GetInt("HighWave", 0))
                {
                    PlayerPrefs.SetInt("HighWave", wave);
                }
            }
            if (isPvP)
            {
                waveSeconds = 0f;
                PvPGameManager.playerData.wave = wave;
                PvPGameManager.playerData.waveTime = 0;
                SendPvPData();
            }
            int bossType = 0, bossLevel = 0;
            int at = path.IndexOf("LevelBoss");
            if (at >= 0)
            {
                string[] boss = path.Substring(at + "LevelBoss".Length).Split('-');
                bossLevel = int.Parse(boss[0]) / 4;
                bossType = int.Parse(boss[1]);
            }
            GameObject prefab = (GameObject)Resources.Load(path);
            yield return RunWave(prefab.GetComponent<SpawnEnemy>(), enemyHp, bossHp, bossLevel, bossType);
        }
        yield return new WaitUntil(() => GameManager.state == GameManager.State.Playing);
        PvPGameManager.playerData.winReason = WinReason.WinOnReachTarget;
        SendPvPData();
    }

    /// <summary>
    /// Endless wave w: in block b = (w-1)/ENDLESS_WAVES (capped), waves 1..9 of campaign levels
    /// 4b+1..4b+3, then the boss of level 4(b+1).
    /// </summary>
    static string EndlessWavePath(int w)
    {
        int block = Mathf.Min((w - 1) / ENDLESS_WAVES, MAX_ENDLESS_BLOCK);
        int index = (w - 1) % ENDLESS_WAVES + 1;
        if (index == ENDLESS_WAVES)
        {
            return "DataBossMulti/LevelBoss" + (block + 1) * 4 + "-1";
        }
        return "Level" + (block * 4 + 1 + (index - 1) / 3) + "-" + index;
    }

    /// <summary>
    /// Spawns a wave once the game is playing and waits until it is over. An hp above 0 replaces
    /// the wave's own (tournament rounds); a wave with a boss shows it in NameBossView.
    /// </summary>
    IEnumerator RunWave(SpawnEnemy spawn, float enemyHp, float bossHp, int bossLevel, int bossType)
    {
        yield return new WaitForSeconds(WAVE_DELAY);
        yield return new WaitUntil(() => GameManager.state == GameManager.State.Playing);
        foreach (Transform entry in spawn.transform)
        {
            Enemy data = entry.GetComponent<Enemy>();
            if (data != null && !data.boss && entry.GetComponent<BossMove>() == null)
            {
                Enemy enemy = PoolUtils.Spawn<Enemy>(entry.name, entry.position + Vector3.up * 6f, Quaternion.identity);
                enemy.SetInfo(enemyHp > 0f ? (int)enemyHp : (int)data.hp, data.percentBonus, data.pointForDie, data.delayStartFire,
                    data.speedBullet, data.isFire, data.isLoop, data.timeLoop, data.isShield, data.delayTimeShield, data.typeEnemy);
                enemy.StartNew(FLY_IN_TIME);
                enemy.transform.DOMove(entry.position, FLY_IN_TIME);
                SpawnEnemy.count++;
            }
            else
            {
                GameObject copy = Instantiate(entry.gameObject, entry.position, entry.rotation);
                foreach (Enemy enemy in copy.GetComponentsInChildren<Enemy>())
                {
                    if (enemy.boss && enemy.GetComponent<BossMove>() != null)
                    {
                        if (bossHp > 0f)
                        {
                            enemy.hp = bossHp;
                        }
                        bosses.Add(enemy);
                    }
                }
            }
        }
        bool bossWave = bosses.Count > 0 && NameBossView.Instance != null;
        if (bossWave)
        {
            NameBossView.Instance.SetBoss(bossLevel, bossType);
        }
        if (spawn.stones != null && spawn.stones.text.Length > 0)
        {
            StartCoroutine(SpawnStones(JsonConvert.DeserializeObject<List<StoneObject>>(spawn.stones.text)));
        }
        yield return new WaitUntil(IsWaveOver);
        if (bossWave)
        {
            NameBossView.Instance.SetBoss(0, 0);
        }
    }

    IEnumerator SpawnStones(List<StoneObject> rows)
    {
        rows.Sort((a, b) => a.delayTime.CompareTo(b.delayTime));
        pendingStones = rows.Count;
        float time = 0f;
        foreach (StoneObject row in rows)
        {
            if (row.delayTime > time)
            {
                yield return new WaitForSeconds(row.delayTime - time);
                time = row.delayTime;
            }
            Stone stone = PoolUtils.Spawn<Stone>("Stone", new Vector3(row.x, row.y, 0f), Quaternion.identity);
            stone.SetInfo(row.type, row.hp, row.speed, row.isDrop, row.percentDrop, row.point);
            stones.Add(stone);
            pendingStones--;
        }
    }

    /// <summary>
    /// A boss counts itself in SpawnEnemy.count (Enemy.Start) but is destroyed, not despawned, so
    /// it is counted out here once gone.
    /// </summary>
    bool IsWaveOver()
    {
        for (int i = bosses.Count - 1; i >= 0; i--)
        {
            if (bosses[i] == null)
            {
                bosses.RemoveAt(i);
                SpawnEnemy.count--;
            }
        }
        stones.RemoveAll(stone => stone == null || !stone.gameObject.activeSelf);
        return bosses.Count == 0 && stones.Count == 0 && pendingStones == 0 && SpawnEnemy.count <= 0;
    }

    /// <summary>PvP: the match time runs while the match does, the wave time while playing.</summary>
    void Update()
    {
        if (!isPvP || (GameManager.state != GameManager.State.Playing && GameManager.state != GameManager.State.Die))
        {
            return;
        }
        PvPGameManager.playerData.matchTime += Time.deltaTime;
        if (GameManager.state == GameManager.State.Playing)
        {
            waveSeconds += Time.deltaTime;
            if ((int)waveSeconds != PvPGameManager.playerData.waveTime)
            {
                PvPGameManager.playerData.waveTime = (int)waveSeconds;
                SendPvPData();
            }
        }
    }

    void SendPvPData()
    {
        TSingleton<PvPGameFlowHandler>.Instance.FireGameEvent(PvPSyncDataCode.GameDataChange, PvPGameManager.playerData);
    }
}
