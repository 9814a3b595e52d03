using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A level on the level map (a Button). A campaign level is open up to the saved "Level" and
/// shows its stars (StarOfLevel, PassCampaign{level}); ClickLevel starts it at the difficulty its
/// stars open (0 to 2). A special mission (LevelSpecial{level}) opens one every 6 campaign levels,
/// as UIChooseLevel takes its locks off, and starts in special mode.
/// </summary>
public class LevelItem : MonoBehaviour
{
    public int level;
    public bool special;

    void Start()
    {
        Button button = GetComponent<Button>();
        button.onClick.AddListener(ClickLevel);
        button.interactable = IsOpen();
        StarOfLevel stars = GetComponent<StarOfLevel>();
        if (stars != null)
        {
            stars.Show(PlayerPrefs.GetInt("PassCampaign" + level, 0));
        }
    }

    bool IsOpen()
    {
        return special ? IsSpecialOpen(level) : level <= PlayerPrefs.GetInt("Level", 1);
    }

    /// <summary>Whether special mission n is open: one opens every 6 campaign levels passed.</summary>
    public static bool IsSpecialOpen(int n)
    {
        return (PlayerPrefs.GetInt("Level", 0) - 1) / 6 >= n;
    }

    public void ClickLevel()
    {
        if (!IsOpen())
        {
            return;
        }
        ItemManager.isSpecialMode = special;
        if (special)
        {
            ItemManager.levelSpecial = level;
            GameManager.difficultLevelCampaign = 0;
        }
        else
        {
            GameManager.levelScene = level;
            GameManager.difficultLevelCampaign = Mathf.Min(PlayerPrefs.GetInt("PassCampaign" + level, 0), 2);
        }
        Singleton<WaitScene>.Instance.LoadScene("Loading");
    }
}
