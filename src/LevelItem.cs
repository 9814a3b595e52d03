using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A campaign level on the level map (a Button): ClickLevel starts it once unlocked (level up to
/// the saved "Level"), at the difficulty its stars open (PassCampaign{level}: 0 to 2).
/// </summary>
public class LevelItem : MonoBehaviour
{
    public int level;

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(ClickLevel);
    }

    public void ClickLevel()
    {
        if (level > PlayerPrefs.GetInt("Level", 1))
        {
            return;
        }
        GameManager.levelScene = level;
        GameManager.difficultLevelCampaign = Mathf.Min(PlayerPrefs.GetInt("PassCampaign" + level, 0), 2);
        Singleton<WaitScene>.Instance.LoadScene("Loading");
    }
}
