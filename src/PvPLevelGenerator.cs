using UnityEngine;
using JsonFx.Json;

// Lớp PvPLevelData dùng để mô tả Level/Wave của PvP mode
// mỗi màn Level luôn sẽ có 6 Wave: 5 Wave thường và 1 wave Boss
// 
// L: là Campaign Level;
// W: là Wave trong 1 Campaign Level đó (là BossMode nếu là boss Wave)
// B: Flag notify Boss Wave
// 
public class PvPLevelData
{
    public int L;
    public int W;
    public bool B;

    public PvPLevelData()
    {
    }

    public string ToLevelNamePath()
    {
        if (B)
        {
            return string.Format("DataBossMulti/LevelBoss{0}-{1}", L, W);
        }
        
        return string.Format("Level{0}-{1}", L, W);
    }
}

public class PvPLevelGenerator : TSingleton<PvPLevelGenerator>
{
    /// <summary>
    /// A match has 48 waves; every 6th wave is a boss wave, giving 8 bosses.
    /// </summary>
    public const int TARGET_MAX_WAVE = 48;
    public const int TARGET_START_LEVEL = 4;
    public const int TARGET_BOSS_WAVE_DELTA = 6;
    public const int CAMPAIN_BOSS_WAVE_DELTA = 4;

    /// <summary>
    /// Boss levels are multiples of 4 up to 4 * 29 = 116.
    /// </summary>
    public const int CURRENT_MAX_MULTI_BOSS = 29;
    public const int CURRENT_MAX_CAMPAIN_LEVEL = 120;

    private int playingWaveIndex;
    private int[] allBossLevels;
    private PvPLevelData[] levelData;
    private CPRange cPRange;

    private BossMode[] maxBossModeConfigs = new BossMode[]{BossMode.Easy, BossMode.Easy, BossMode.Medium,
        BossMode.Medium, BossMode.Medium, BossMode.Crazy
    };

    // Config để phục vụ việc sinh các start và end Wave để sinh level thường tương ứng mỗi CPRange
    // Với giả định rằng:
    // - Cấp CP càng cao thì độ khó càng cao =>
    // - Wave càng nhiều thì level bắt đầu càng cao =>
    // - Hay range các level để chọn random càng cao theo
    private int[] startWaveMinRange = new int[] { 4, 6, 8, 10, 12, 16};
    private int[] startWaveMaxRange = new int[] { 9, 11, 13, 15, 17, 24};
    private int[] minRangeIncRatio = new int[] { 1, 1, 2, 3, 3, 4};
    private int[] maxRangeIncRatio = new int[] { 2, 2, 3, 4, 5, 5};

    public PvPLevelGenerator()
	{
	}

    /// <summary>
    /// Past the last wave a fresh Range_3 set is generated, and its first wave is returned without
    /// advancing the index, so the next call returns it again.
    /// </summary>
    public PvPLevelData GetNextWave()
    {
        if(playingWaveIndex < levelData.Length)
            return levelData[playingWaveIndex++];

        CreateLevelData(CPRange.Range_3);
        return levelData[0];
    }

    public bool IsLevelEnded()
    {
        // Compares against the constant, not levelData.Length, so parsed data of another length
        // ends at 48 waves.
        return playingWaveIndex >= TARGET_MAX_WAVE;
    }

    public void CreateLevelData(CPRange cpRange)
    {
        ValideCPRange(ref cpRange);
        allBossLevels = GetAllBossLevels();
        levelData = new PvPLevelData[TARGET_MAX_WAVE];
        for (int index = 1; index <= TARGET_MAX_WAVE; ++index)
        {
            if(IsBossWave(index))
            {
                levelData[index - 1] = GetRandomBossWave(cpRange, index);
            }
            else
            {
                levelData[index - 1] = GetRandomNormalWave(cpRange, index);
            }
        }

        playingWaveIndex = 0;
    }

    /// <summary>
    /// Empty input resets the index but keeps the previous levelData.
    /// </summary>
    public void ParseLevelData(string jsonLevelData)
    {
        playingWaveIndex = 0;
        if(!string.IsNullOrEmpty(jsonLevelData))
        {
            levelData = JsonReader.Deserialize<PvPLevelData[]>(jsonLevelData);
        }
    }

    public string ToJsonString()
    {
        return JsonWriter.Serialize(levelData);
    }

    #region Private Card

    private int[] GetAllBossLevels()
    {
        int[] result = new int[CURRENT_MAX_MULTI_BOSS];
        for (int i = 0; i < result.Length; ++i)
        {
            result[i] = CAMPAIN_BOSS_WAVE_DELTA * (i + 1);
        }

        return result;
    }

    private PvPLevelData GetRandomBossWave(CPRange cpRange, int wave)
    {
        PvPLevelData bossData = new PvPLevelData();
        bossData.B = true;
        bossData.L = GetRandomBossLevelByCP(cpRange,wave);
        BossMode mode = GetRandomBossModeByCP(cpRange);
        bossData.W = (int)mode;
        return bossData;
    }

    private int GetRandomBossLevelByCP(CPRange cpRange, int wave)
    {
        int bossIndex = 0;
        int minRange = 0;
        int maxRange = 0;
        switch(cpRange)
        {
            case CPRange.Range_1:
                // TH 1: 1-6 => [1,4) | 7-12 => [4,7) | 13-18 => [7,10)
                // => start = (A/6)*3-2 | end = start + 3 với A nguyên dương chứa trong [1,18]
                minRange = wave / 6 * 3 - 2;
                maxRange = minRange + 3;
                break;
            case CPRange.Range_2:
                // TH 2: 1-5 => [1,5) | 6-11 => [2,6) | 12-17 => [3,7) | 18-22 => [4,8)
                // => start = (A/6)*4-3 | end = start + 4 với A nguyên dương chứa trong [1,22]
                minRange = wave / 6 * 4 - 3;
                maxRange = minRange + 4;
                break;
            case CPRange.Range_3:
                // TH 3: 1-4 => [1,6) | 5-10 => [2,7) | 11-16 => [3,8) | 17-20 => [4,9)
                // => start = (A/6)*5-4 | end = start + 5 với A nguyên dương chứa trong [1,20]
                minRange = wave / 6 * 5 - 4;
                maxRange = minRange + 5;
                break;
            case CPRange.Range_4:
                // TH 4: 1-3 => [1,7) | 4-9 => [2,8) | 10-15 => [3,9) | 16-20 => [4,10)
                // => start = (A/6)*6-5 | end = start + 6 với A nguyên dương chứa trong [1,20]
                minRange = wave / 6 * 6 - 5;
                maxRange = minRange + 6;
                break;
            case CPRange.Range_5:
            case CPRange.Range_6:
                // TH 5: 1-2 => [1,8) | 3-8 => [2,9) | 9-14 => [3,10) | 15-20 => [4,11)
                // => start = (A/6)*7-6 | end = start + 7 với A nguyên dương chứa trong [1,20]
                minRange = wave / 6 * 7 - 6;
                maxRange = minRange + 7;
                break;
        }

       
        // Clamps to the last 7 bosses: max 29, min 22. Example Range_5, wave 48: 50 would exceed
        // 29 and is clamped.
        if(maxRange >= CURRENT_MAX_MULTI_BOSS)
        {
            maxRange = CURRENT_MAX_MULTI_BOSS;
            minRange = maxRange - 7;
        }
        
        // Random.Range with ints excludes max, so the index runs from minRange to maxRange - 1,
        // then minus one for the array.
        bossIndex = UnityEngine.Random.Range(minRange, maxRange);
        return allBossLevels[bossIndex - 1];
        
    }

    private BossMode GetRandomBossModeByCP(CPRange cpRange)
    {
        // CPRange is used one-based here, so Range_1 maps to entry 0.
        int maxIndexMode = (int)maxBossModeConfigs[(int)cpRange - 1];
        // + 1 vì hàm Random.Range(int,int) ko bao gồm max nên min sẽ đẩy lên 1 để khớp với BossMode Enum bắt đầu = 1
        return (BossMode)UnityEngine.Random.Range(1, maxIndexMode + 1);
    }
    private PvPLevelData GetRandomNormalWave(CPRange cpRange, int wave)
    {
        PvPLevelData data = new PvPLevelData();
        data.B = false;
        int level = GetRandomNormalLevel(cpRange, wave);
        // The first 8 waves use their own number as the wave in a level; later ones pick 1–9 at
        // random.
        int normalWave = (wave <= 8) ? wave : UnityEngine.Random.Range(1,10);
        data.L = level;
        data.W = normalWave;
        return data;
    }

    private int GetRandomNormalLevel(CPRange cpRange, int wave)
    {
        int index = (int)cpRange - 1;
        // Waves past 20 are treated as 20, so level difficulty stops rising there.
        if (wave >= 20)
        {
            wave = 20;
        }

        // Example Range_1 (index 0), wave 5: min 4 + 4*1 = 8, max 9 + 4*2 = 17, so a level in
        // 8–16.
        int minRange = startWaveMinRange[index] + (wave - 1) * minRangeIncRatio[index];
        int maxRange = startWaveMaxRange[index] + (wave - 1) * maxRangeIncRatio[index];

        return UnityEngine.Random.Range(minRange, maxRange);
    }

    // Đảm bảo kiểm soát giới hạn trong enum được khai báo
    private void ValideCPRange(ref CPRange cpRange)
    {
        if (cpRange > CPRange.Range_6)
        {
            cpRange = CPRange.Range_6;
        }
        else if (cpRange < CPRange.Range_1)
        {
            cpRange = CPRange.Range_1;
        }
    }


    private bool IsBossWave(int waveIndex)
    {
        return waveIndex % TARGET_BOSS_WAVE_DELTA == 0;
    }

    #endregion
}
