using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The daily quests (Resources/DailyQuest.json: by group, the quest ids and their targets). Play
/// adds to a quest's progress (PlayerPrefs "DailyQuest" + id, up to the target); a new day starts
/// them all again from 0. The isGo flags tell the screen a quest's Go button leads to what to open.
/// </summary>
public class DailyQuestManager
{
    public static readonly DailyQuestManager instance = new DailyQuestManager();
    public static bool isGoSpin;
    public static bool isGoInvite;
    public static bool isGoChest;
    public static bool isGoBoss;
    public static bool isGoEndless;
    public static bool isGoMiniship;

    static Dictionary<string, Dictionary<string, int>> quests;

    static Dictionary<string, Dictionary<string, int>> Quests
    {
        get
        {
            if (quests == null)
                quests = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, int>>>(Resources.Load<TextAsset>("DailyQuest").text);
            return quests;
        }
    }

    /// <summary>On a new day (the Home screen clears "IsNewDailyQuest1"), sets every quest back to 0.</summary>
    public void ActiveDailyQuest()
    {
        if (PlayerPrefs.GetInt("IsNewDailyQuest1", 0) == 1) return;
        foreach (Dictionary<string, int> group in Quests.Values)
            foreach (string id in group.Keys)
                PlayerPrefs.SetInt("DailyQuest" + id, 0);
        PlayerPrefs.SetInt("IsNewDailyQuest1", 1);
    }

    public static void UpdateData(int value, TypeDailyQuest type, int id)
    {
        int target;
        if (!Quests[type.ToString()].TryGetValue(id.ToString(), out target)) return;
        string key = "DailyQuest" + id;
        PlayerPrefs.SetInt(key, Mathf.Min(target, PlayerPrefs.GetInt(key, 0) + value));
    }

    /// <summary>Writes the quests' progress to the device's storage.</summary>
    public static void SavePrefCurrent()
    {
        PlayerPrefs.Save();
    }

    /// <summary>Whether a quest has reached its target.</summary>
    public static bool GetNotifiCation()
    {
        foreach (Dictionary<string, int> group in Quests.Values)
            foreach (KeyValuePair<string, int> quest in group)
                if (PlayerPrefs.GetInt("DailyQuest" + quest.Key, 0) >= quest.Value) return true;
        return false;
    }
}
