/*
 * Loads the weekly quest table from a JSON resource into listWeekyQuest at Start, and exposes the
 * static instance through which UIQuestProgress reads quest targets.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System;

public class WeekyQuest
{
    public int questID { get; set; }
    public string questName { get; set; }
    public int target { get; set; }
    public int reward1 { get; set; }
    public int reward2 { get; set; }

}


public class WeekyQuestManager : MonoBehaviour {

    public static WeekyQuestManager instance;

    public List<WeekyQuest> listWeekyQuest;

    private void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    void Start () {
        LoadDataWeekyQuest();
	}

    /// <summary>
    /// Resources.Load takes the path without extension; the result is null when the asset is
    /// missing or is not a TextAsset.
    /// </summary>
    public static JsonData loadData(string fileName)
    {
        TextAsset dataTable = Resources.Load(fileName) as TextAsset;
        if (dataTable != null)
        {
            return JsonMapper.ToObject(dataTable.text);
        }

        return null;
    }

    void LoadDataWeekyQuest()
    {
        listWeekyQuest = new List<WeekyQuest>();
        // If the file is missing, quests is null and quests.Count throws. A row with a missing or
        // non-integer field also throws. Either way the exception is logged, and only the rows
        // parsed before it stay in the list.
        try
        {
            JsonData quests = loadData("01 QuarelixJson/WeekyQuest");
            for (int i = 0; i < quests.Count; i++)
            {
                WeekyQuest questInfo = new WeekyQuest();

                questInfo.questID = int.Parse(quests[i]["questID"].ToString());
                questInfo.questName = quests[i]["questName"].ToString();
                questInfo.target = int.Parse(quests[i]["target"].ToString());
                questInfo.reward1 = int.Parse(quests[i]["reward1"].ToString());
                questInfo.reward2 = int.Parse(quests[i]["reward2"].ToString());

                listWeekyQuest.Add(questInfo);
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.ToString());
        }
    }
}
