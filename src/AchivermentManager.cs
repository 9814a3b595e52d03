/*
 * Ten static integer counters, each mirrored to a PlayerPrefs key made of "Achi" and the field
 * name. The static constructor loads them before the type is first used, so they hold saved values
 * without any explicit call. LoadData reloads them the same way, and UpdateData writes all ten
 * back. UpdateOwnDrone works apart from the counters: it sums the five drone keys straight from
 * PlayerPrefs.
 */
using UnityEngine;

/// <summary>
/// The achievement counters, kept in PlayerPrefs under "Achi" + the counter's name: the game
/// raises a counter, then UpdateData saves them all; LoadData reads them back (after a restore).
/// </summary>
public class AchivermentManager : Singleton<AchivermentManager>
{
    /// <summary>
    /// The counters are static, so every caller shares one set, and reading them needs no singleton
    /// instance.
    /// </summary>
    public static int collectQuestItem;
    public static int coutBoosterUse;
    public static int coutChickenKill;
    public static int levelPassCampaignMode;
    public static int maxWavePassEndless;
    public static int timeJoinTournament;
    public static int timesKillboss;
    public static int timesPlayEndless;
    public static int timesRollLuckySpin;
    public static int timesVictoryCampaign;

    /// <summary>
    /// C# runs this once, before the first static field access or first instance, so the counters
    /// are already loaded when first read.
    /// </summary>
    static AchivermentManager()
    {
        Load();
    }

    public void LoadData()
    {
        Load();
    }

    public void UpdateData()
    {
        // Key names must match Load's exactly, or a saved counter would read back as 0.
        PlayerPrefs.SetInt("AchicollectQuestItem", collectQuestItem);
        PlayerPrefs.SetInt("AchicoutBoosterUse", coutBoosterUse);
        PlayerPrefs.SetInt("AchicoutChickenKill", coutChickenKill);
        PlayerPrefs.SetInt("AchilevelPassCampaignMode", levelPassCampaignMode);
        PlayerPrefs.SetInt("AchimaxWavePassEndless", maxWavePassEndless);
        PlayerPrefs.SetInt("AchitimeJoinTournament", timeJoinTournament);
        PlayerPrefs.SetInt("AchitimesKillboss", timesKillboss);
        PlayerPrefs.SetInt("AchitimesPlayEndless", timesPlayEndless);
        PlayerPrefs.SetInt("AchitimesRollLuckySpin", timesRollLuckySpin);
        PlayerPrefs.SetInt("AchitimesVictoryCampaign", timesVictoryCampaign);
    }

    /// <summary>Counts the drones owned ("MiniShip1".."MiniShip5") into "AchiownDrone".</summary>
    public void UpdateOwnDrone()
    {
        // This sums the stored values. With MiniShip1 and MiniShip3 at 1 and the others unset,
        // AchiownDrone becomes 2.
        int owned = 0;
        for (int drone = 1; drone <= 5; drone++)
            owned += PlayerPrefs.GetInt("MiniShip" + drone, 0);
        PlayerPrefs.SetInt("AchiownDrone", owned);
    }

    static void Load()
    {
        // A missing key reads as 0, so a fresh install starts every counter at zero.
        collectQuestItem = PlayerPrefs.GetInt("AchicollectQuestItem", 0);
        coutBoosterUse = PlayerPrefs.GetInt("AchicoutBoosterUse", 0);
        coutChickenKill = PlayerPrefs.GetInt("AchicoutChickenKill", 0);
        levelPassCampaignMode = PlayerPrefs.GetInt("AchilevelPassCampaignMode", 0);
        maxWavePassEndless = PlayerPrefs.GetInt("AchimaxWavePassEndless", 0);
        timeJoinTournament = PlayerPrefs.GetInt("AchitimeJoinTournament", 0);
        timesKillboss = PlayerPrefs.GetInt("AchitimesKillboss", 0);
        timesPlayEndless = PlayerPrefs.GetInt("AchitimesPlayEndless", 0);
        timesRollLuckySpin = PlayerPrefs.GetInt("AchitimesRollLuckySpin", 0);
        timesVictoryCampaign = PlayerPrefs.GetInt("AchitimesVictoryCampaign", 0);
    }
}
