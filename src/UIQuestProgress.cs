/*
 * Shows the current weekly quest's picture and a progress counter. Start picks the sprite by the
 * 1-based current week, sizes the image to it and fills the text; UpdateText can be called again
 * to refresh.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIQuestProgress : MonoBehaviour {

    public Image imgQuest;

    public List<Sprite> listSprQuest; 

    public Text txtProgress;

	// Use this for initialization
	void Start () {

        imgQuest.sprite = listSprQuest[Singleton<ItemManager>.Instance.GetCurrentWeek()-1];
        imgQuest.SetNativeSize();
        UpdateText();
    }
	
    public void UpdateText()
    {
        // Progress is capped at the target of the 1-based current quest: with target 20, a count
        // of 7 shows "7/20" and a count of 25 shows "20/20".
        if(Singleton<ItemManager>.Instance.GetItemWeekyQuest() < WeekyQuestManager.instance.listWeekyQuest[Singleton<ItemManager>.Instance.GetCurrentWeekyQuest()-1].target)
        {
            txtProgress.text = Singleton<ItemManager>.Instance.GetItemWeekyQuest().ToString() + "/" + WeekyQuestManager.instance.listWeekyQuest[Singleton<ItemManager>.Instance.GetCurrentWeekyQuest() - 1].target.ToString();
        }
        else
        {
            txtProgress.text = WeekyQuestManager.instance.listWeekyQuest[Singleton<ItemManager>.Instance.GetCurrentWeekyQuest() - 1].target.ToString() + "/" + WeekyQuestManager.instance.listWeekyQuest[Singleton<ItemManager>.Instance.GetCurrentWeekyQuest() - 1].target.ToString();
        }
    }
}
