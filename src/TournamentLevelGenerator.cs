/*
 * Produces a random run of tournament levels from campaign normal and boss level names, with enemy
 * or boss HP rising as play goes on. Init must run first: it picks a campaign level band from a
 * CPRange and derives the HP steps and retry limits. GetNextLevelInfo then returns a boss every
 * fifth level after the first and a normal wave otherwise. Each kind keeps its own history of
 * played names to avoid repeats, and that history is cleared once too many draws have been made.
 * The band limits are static, so every instance shares them.
 */
using System;
using System.Collections;
using UnityEngine;

public class TournamentLevelGenerator : MonoBehaviour
{
	/// <summary>
	/// Indexed by CPRange minus one; a band's minimum and maximum campaign levels sit at the same
	/// index in the two arrays.
	/// </summary>
	private static int[] MIN_CAMPAIGN_LEVEL_BY_CP = new int[] { 10, 20, 30, 40, 50 };

	private static int[] MAX_CAMPAIGN_LEVEL_BY_CP = new int[] { 50, 75, 90, 105, 120 };

	private static int MIN_CAMPAIGN_LEVEL;

	private static int MAX_CAMPAIGN_LEVEL;

	private static int FIRST_WAVE_RANDOM_LEVEL = 30;

	private static int MIN_RANDOM_WAVE = 1;

	private static int MAX_RANDOM_WAVE = 9;

	private static int MIN_RANDOM_BOSS_MODE = 1;

	private static int MAX_RANDOM_BOSS_MODE = 3;

	private const float MIN_ENEMY_HP = 10f;

	private const float MAX_ENEMY_HP = 50f;

	private const float MIN_BOSS_HP = 1000f;

	private const float MAX_BOSS_HP = 36000f;

	private static int TOUR_BOSS_DURATION = 5;

	private static int CAMPAIGN_BOSS_DURATION = 4;

	private int normalWaveIndex;

	private int bossWaveIndex;

	private int allIndex;

	private ArrayList playedWaves = new ArrayList();

	private ArrayList playedBosses = new ArrayList();

	private bool isReachMaxUniqueWave;

	private bool isReachMaxUniqueBoss;

	private float enemyHPDelta;

	private float bossHPDelta;

	private float maxUniqueBoss;

	private float maxUniqueWave;

	private int[] bossIgnoreLevels = new int[] { 80, 104, 108 };

	/// <summary>
	/// Starts at 1 and is never reset, so it counts boss draws across all calls rather than within
	/// one call.
	/// </summary>
	private int invalidBossWaveCount = 1;

	private static TournamentLevelGenerator mInstance;

	private void Awake()
	{
		TournamentLevelGenerator.mInstance = this;
	}

	public void Init(CPRange cpRange)
	{
		// CPRange is 1-based here; the top league (Range_6) plays the band of Range_5.
		int band = Mathf.Min((int)cpRange, MIN_CAMPAIGN_LEVEL_BY_CP.Length) - 1;
		TournamentLevelGenerator.MIN_CAMPAIGN_LEVEL = TournamentLevelGenerator.MIN_CAMPAIGN_LEVEL_BY_CP[band];
		TournamentLevelGenerator.MAX_CAMPAIGN_LEVEL = TournamentLevelGenerator.MAX_CAMPAIGN_LEVEL_BY_CP[band];
		// Integer division comes first. With a maximum of 50, 50 / 4 * 3 = 36 unique bosses and
		// bossHPDelta = 35000 / 36 ≈ 972.2, so the 36th boss reaches 36000 HP. Likewise 49 * 9 =
		// 441 sets the wave retry limit, and 40 / 50 = 0.8 sets the enemy HP step.
		this.maxUniqueBoss = TournamentLevelGenerator.MAX_CAMPAIGN_LEVEL / TournamentLevelGenerator.CAMPAIGN_BOSS_DURATION * TournamentLevelGenerator.MAX_RANDOM_BOSS_MODE;
		this.bossHPDelta = 35000f / this.maxUniqueBoss;
		this.maxUniqueWave = (TournamentLevelGenerator.MAX_CAMPAIGN_LEVEL - 1) * TournamentLevelGenerator.MAX_RANDOM_WAVE;
		this.enemyHPDelta = 40f / TournamentLevelGenerator.MAX_CAMPAIGN_LEVEL;
	}

	public static TournamentLevelGenerator Instance
	{
		get
		{
			return TournamentLevelGenerator.mInstance;
		}
	}

	public TourLevelInfo GetNextLevelInfo()
	{
		// allIndex counts every level handed out, so allIndex 5, 10, 15 and so on are bosses. The
		// wave is picked before its HP is read, so the HP uses the index that pick just raised;
		// the first wave gets normalWaveIndex 1 and therefore 10 HP.
		if (this.allIndex % TournamentLevelGenerator.TOUR_BOSS_DURATION == 0 && this.allIndex != 0)
		{
			return new TourLevelInfo(this.GetRandomBossWave(), 0f, this.GetNextBossHP());
		}
		return new TourLevelInfo(this.GetRandomNormalWave(), this.GetNextEnemyHP(), 0f);
	}

	private string GetRandomNormalWave()
	{
		string levelName = string.Empty;
		int tries = 0;
		// The empty starting name forces at least one draw. Once tries reaches maxUniqueWave, each
		// further draw clears the history, so the next name that is not level 72 is accepted.
		while (this.IsLevelPlayed(levelName, false) || string.IsNullOrEmpty(levelName) || this.IsIgnoreLevel(levelName))
		{
			tries++;
			levelName = this.GetNextLevelName(false);
			if (tries >= this.maxUniqueWave)
			{
				this.ResetPlayedWaves();
			}
		}
		// This is checked before the name is added. It freezes normalWaveIndex and so caps enemy
		// HP, and the flag stays set even when the history is cleared.
		if (this.playedWaves.Count >= TournamentLevelGenerator.MAX_CAMPAIGN_LEVEL)
		{
			this.isReachMaxUniqueWave = true;
		}
		if (!this.isReachMaxUniqueWave)
		{
			this.normalWaveIndex++;
		}
		this.allIndex++;
		this.playedWaves.Add(levelName);
		return levelName;
	}

	private bool IsIgnoreLevel(string levelName)
	{
		// Rejects every normal-wave name for campaign level 72, whatever its wave.
		return levelName.Contains("Level72-");
	}

	private string GetRandomBossWave()
	{
		string levelName = string.Empty;
		while (this.IsLevelPlayed(levelName, true) || string.IsNullOrEmpty(levelName))
		{
			this.invalidBossWaveCount++;
			levelName = this.GetNextLevelName(true);
			if (this.invalidBossWaveCount >= this.maxUniqueBoss)
			{
				this.ResetPlayedBosses();
			}
		}
		// Capping bossWaveIndex at maxUniqueBoss keeps boss HP at or below 36000.
		if (this.bossWaveIndex >= this.maxUniqueBoss)
		{
			this.isReachMaxUniqueBoss = true;
		}
		if (!this.isReachMaxUniqueBoss)
		{
			this.bossWaveIndex++;
		}
		this.allIndex++;
		this.playedBosses.Add(levelName);
		return levelName;
	}

	private string GetNextLevelName(bool bossLevel)
	{
		string levelName = string.Empty;
		int level = this.RandomLevel(bossLevel);
		int wave = this.RandomWave(bossLevel);
		if (bossLevel)
		{
			levelName = string.Format("DataBossMulti/LevelBoss{0}-{1}", level, wave);
		}
		else
		{
			levelName = string.Format("Level{0}-{1}", level, wave);
		}
		return levelName;
	}

	private bool IsLevelPlayed(string level, bool bossLevel)
	{
		ArrayList played = (!bossLevel) ? this.playedWaves : this.playedBosses;
		if (played.Count == 0)
		{
			return false;
		}
		for (int i = 0; i < played.Count; i++)
		{
			if (((string)played[i]).Equals(level))
			{
				return true;
			}
		}
		return false;
	}

	private int RandomLevel(bool bossLevel)
	{
		// Integer Random.Range excludes its upper bound, hence the + 1. The first three levels
		// handed out draw only up to level 30.
		int level = UnityEngine.Random.Range(TournamentLevelGenerator.MIN_CAMPAIGN_LEVEL, TournamentLevelGenerator.MAX_CAMPAIGN_LEVEL + 1);
		if (this.IsFirstEasyLevels())
		{
			level = UnityEngine.Random.Range(TournamentLevelGenerator.MIN_CAMPAIGN_LEVEL, TournamentLevelGenerator.FIRST_WAVE_RANDOM_LEVEL + 1);
		}
		// Normal waves reject levels divisible by 4 and boss waves require them, bar the ignored
		// boss levels, so redraw until the kind matches.
		while (bossLevel ? (!this.IsBossLevel(level) || this.IsBossIgnoreLevel(level)) : this.IsBossLevel(level))
		{
			if (this.IsFirstEasyLevels())
			{
				level = UnityEngine.Random.Range(TournamentLevelGenerator.MIN_CAMPAIGN_LEVEL, TournamentLevelGenerator.FIRST_WAVE_RANDOM_LEVEL + 1);
			}
			else
			{
				level = UnityEngine.Random.Range(TournamentLevelGenerator.MIN_CAMPAIGN_LEVEL, TournamentLevelGenerator.MAX_CAMPAIGN_LEVEL + 1);
			}
		}
		return level;
	}

	private bool IsBossLevel(int level)
	{
		return level % TournamentLevelGenerator.CAMPAIGN_BOSS_DURATION == 0;
	}

	private bool IsBossIgnoreLevel(int level)
	{
		for (int i = 0; i < this.bossIgnoreLevels.Length; i++)
		{
			if (level == this.bossIgnoreLevels[i])
			{
				return true;
			}
		}
		return false;
	}

	private int RandomWave(bool bossLevel)
	{
		if (bossLevel)
		{
			return UnityEngine.Random.Range(TournamentLevelGenerator.MIN_RANDOM_BOSS_MODE, TournamentLevelGenerator.MAX_RANDOM_BOSS_MODE + 1);
		}
		if (this.IsFirstEasyLevels())
		{
			// The first three levels are always normal waves, and they get waves 1, 2 and 3 in
			// order.
			return TournamentLevelGenerator.MIN_RANDOM_WAVE + this.allIndex;
		}
		return UnityEngine.Random.Range(TournamentLevelGenerator.MIN_RANDOM_WAVE, TournamentLevelGenerator.MAX_RANDOM_WAVE + 1);
	}

	private float GetNextEnemyHP()
	{
		// With enemyHPDelta 0.8, normalWaveIndex 11 gives 10 + 10 * 0.8 = 18.
		return TournamentLevelGenerator.MIN_ENEMY_HP + (this.normalWaveIndex - 1) * this.enemyHPDelta;
	}

	private float GetNextBossHP()
	{
		return TournamentLevelGenerator.MIN_BOSS_HP + (this.bossWaveIndex - 1) * this.bossHPDelta;
	}

	private void ResetPlayedBosses()
	{
		this.playedBosses.Clear();
	}

	private void ResetPlayedWaves()
	{
		this.playedWaves.Clear();
	}

	private bool IsFirstEasyLevels()
	{
		// Bosses start at allIndex 5, so these three levels are always normal waves.
		return this.allIndex == 0 || this.allIndex == 1 || this.allIndex == 2;
	}
}
