using UnityEngine;

/// <summary>
/// Today's gold earned by mode, for the daily tasks: PlayerPrefs "DailyTaskGold" + Campaign,
/// Endless, Boss or PvP; the totals start again from 0 on a new day.
/// </summary>
public static class DailyTaskManager
{
    static readonly string[] modes = { "Campaign", "Endless", "Boss", "PvP" };

    public static void UpdateData(int campaignGold, int endlessGold, int bossGold, int pvpGold)
    {
        int today = Singleton<TimeFromToGoogle>.Instance.Now().DayOfYear;
        if (PlayerPrefs.GetInt("DailyTaskDay", 0) != today)
        {
            foreach (string mode in modes)
                PlayerPrefs.SetInt("DailyTaskGold" + mode, 0);
            PlayerPrefs.SetInt("DailyTaskDay", today);
        }
        int[] gold = { campaignGold, endlessGold, bossGold, pvpGold };
        for (int i = 0; i < modes.Length; i++)
            PlayerPrefs.SetInt("DailyTaskGold" + modes[i], PlayerPrefs.GetInt("DailyTaskGold" + modes[i], 0) + gold[i]);
    }
}
