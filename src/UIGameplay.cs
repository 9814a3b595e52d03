using ABIPlugins;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The gameplay screen: the HUD (uiObj, with btnPause opening UIPause), the score, the weekly
/// quest's progress (while a quest is open, as its items drop only then), the ship
/// recommendation, the end dialogs and the ways out of a level: home, the next level (the next
/// special mission where the map opens it, else back to the level map, which opens a newly passed
/// campaign's next level) and replay. After a PvP match, replay looks for another match at the same
/// stake, and the other ways out leave the room for the PvP menu.
/// </summary>
public class UIGameplay : MonoBehaviour
{
    public static UIGameplay instance;
    public GameObject uiObj;
    public GameObject dialogWin;
    public GameObject dialogLose;
    public GameObject dialogEndless;
    public GameObject dialogSaveMe;
    public GameObject dialogOutOfTime;
    public GameObject dialogSpecialResult;
    public GameObject fxWin;
    public GameObject fxLose;
    public GameObject bgDark;
    public Button btnPause;
    public Button btnNext;
    public Button btnHomeWin;
    public Button btnReplayWin;
    public bool isShowReviveBoss;
    public Score scoreController;
    public UIQuestProgress uiQuest;
    public UIRecommend uiRecommend;
    public GoldDoubleView uiDoubleGold;
    public string musicBackground = "MusicGamePlay";

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        btnPause.onClick.AddListener(() => SingletonPopup<UIPause>.Instance.Show());
        btnNext.onClick.AddListener(ClickNextLevel);
        btnHomeWin.onClick.AddListener(ClickHome);
        btnReplayWin.onClick.AddListener(ClickReplayLose);
        uiQuest.gameObject.SetActive(ItemManager.isQuestAvaiable);
        PlayMusicBackground();
    }

    public void ShowUiObj()
    {
        uiObj.SetActive(true);
        btnPause.gameObject.SetActive(true);
    }

    public void HideUiObj()
    {
        uiObj.SetActive(false);
    }

    public void PlayMusicBackground()
    {
        Singleton<SoundManager>.Instance.PlayMusic(musicBackground, true);
    }

    public void ShowSaveMe()
    {
        HideUiObj();
        dialogSaveMe.SetActive(true);
    }

    public void HideSaveMe()
    {
        dialogSaveMe.SetActive(false);
    }

    public void ClickHome()
    {
        Leave("Home");
    }

    public void ClickNextLevel()
    {
        if (ItemManager.isSpecialMode && ItemManager.levelSpecial < 10 && LevelItem.IsSpecialOpen(ItemManager.levelSpecial + 1))
        {
            ItemManager.levelSpecial++;
            Leave(SceneManager.GetActiveScene().name);
        }
        else
        {
            Leave(GameManager.Instance.isEvent ? "Event" : "ChoseLevel");
        }
    }

    public void ClickReplayLose()
    {
        if (GameManager.Instance.multiPlayer || GameManager.Instance.fourPvP)
        {
            // As the waiting room offers it: another match, while the player can cover the bet.
            PvPGameConfig config = PvPGameFlowHandler.Instance.Config;
            if ((config.betType == BetType.Gold && Singleton<GoldInapp>.Instance.CheckGold(config.bet)) ||
                    (config.betType == BetType.Crystal && Singleton<GoldInapp>.Instance.CheckCrystal(config.bet)))
            {
                PvPGameFlowHandler.Instance.QuickPlayOther();
                return;
            }
        }
        Leave(SceneManager.GetActiveScene().name);
    }

    void Leave(string scene)
    {
        Time.timeScale = 1f;
        if (GameManager.Instance.multiPlayer || GameManager.Instance.fourPvP)
        {
            PvPGameFlowHandler.Instance.LeaveRoom(() => Singleton<WaitScene>.Instance.LoadScene("EndLessChose"));
        }
        else
        {
            Singleton<WaitScene>.Instance.LoadScene(scene);
        }
    }
}
