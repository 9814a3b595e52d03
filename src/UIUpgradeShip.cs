/*
 * Runs the ship upgrade screen's main-ship and mini-ship tabs. It owns currentIndexMini, the
 * selected mini ship (0–4), which UIMiniShip reads through the static instance. The Back/Next
 * arrows and ClickSelectMini change that index, and each path ends in CheckBackNext. CheckBackNext
 * toggles the arrows and calls uiMiniShip.SetInfo to redraw. Helpers for the main ship show the
 * locked or unlocked view per index and map a level to stars.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIUpgradeShip : MonoBehaviour {

    public static UIUpgradeShip instance;
    public Button tabMainShip;
    public Button tabMiniShip;

    public GameObject selectMain, selectMini;

    public GameObject groupMain, groupMini;
    public GameObject uiMain, uiMini;
    public GameObject uiMainUnlocked;

    public Sprite sprTabActive, sprTabDeactive;

    public Text txtNameMini;

    public Button btnBack;
    public Button btnNext;
    public Button btnInfoCP;

    [Header("Main Ship")]
    public GameObject[] listMainLock;
    public GameObject[] listMainUnlock;

    public Text txtPieceLock;
    public Text txtPieceUnlock;

    public Image[] starMain;

    public Sprite sprStarActive;
    public Sprite sprStarDeactive;

    [Header("Mini Ship")]
    public GameObject[] listMiniShip;
    public Button[] btnMiniShip;
    public UIMiniShip uiMiniShip;

    [Header("Main Skin")]
    public GameObject uiMainSkin;
    public GameObject[] mainSkin;

    /// <summary>
    /// Five names matching indices 0–4, used for the title here and for UIMiniShip's prerequisite
    /// hint.
    /// </summary>
    public string[] listNameMini = {"Alien Mercenacy", "Bot ERA-7", "Rush Fighter","Death Light", "Thunder Spirit"};

    public int currentIndexMini = 0;

    private void Awake()
    {
        instance = this;
    }


    // Use this for initialization
    void Start () {

        tabMainShip.onClick.AddListener(ClickTabMain);
        tabMiniShip.onClick.AddListener(ClickTabMini);
        btnBack.onClick.AddListener(ClickBack);
        btnNext.onClick.AddListener(ClickNext);
        btnInfoCP.onClick.AddListener(ClickInfoCP);
        txtNameMini.text = listNameMini[0];
        // Called with index 0, this hides Back and triggers the first SetInfo of the mini panel.
        CheckBackNext();

        txtPieceUnlock.text = Singleton<ItemManager>.Instance.GetPiece().ToString();

        // When this static flag is set, the screen opens straight on the mini tab, and the flag is
        // cleared so it acts once.
        if (DailyQuestManager.isGoMiniship)
        {
            ClickTabMini();
            DailyQuestManager.isGoMiniship = false;
        }
    }

    public void HideUiMainSkin()
    {
        for (int i = 0;i < mainSkin.Length; i++)
        {
            mainSkin[i].SetActive(false);
        }
        uiMainSkin.SetActive(false);
        groupMain.SetActive(true);
    }

    public void ShowMainLock(int indexShip)
    {
        HideAllMain();
        listMainLock[indexShip].SetActive(true);
    }

    public void ShowMainUnlock(int indexShip)
    {
        uiMainUnlocked.SetActive(true);
        HideAllMain();
        listMainUnlock[indexShip].SetActive(true);
    }
    /// <summary>
    /// Unlocked views are hidden for every index but locked views only from index 3 on;
    /// listMainUnlock must be at least as long as listMainLock.
    /// </summary>
    void HideAllMain()
    {
        for (int i = 0; i < listMainLock.Length; i++)
        {
            if (i >= 3)
            {
                listMainLock[i].SetActive(false);
            }
            listMainUnlock[i].SetActive(false);
        }
    }

    /// <summary>
    /// CheckBackNext runs even when the index is already 0, so the arrows and mini panel still
    /// refresh.
    /// </summary>
    void ClickBack()
    {
        if (currentIndexMini > 0)
        {
            currentIndexMini--;
            ClickSelectMini(currentIndexMini);
            Debug.Log(currentIndexMini);
        }
        CheckBackNext();
    }

    void ClickNext()
    {
        if (currentIndexMini < 4)
        {
            currentIndexMini++;
            ClickSelectMini(currentIndexMini);
        }
        CheckBackNext();
    }

    void ClickInfoCP()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        ABIPlugins.SingletonPopup<PanelCPInfo>.Instance.Show();
    }
    /// <summary>
    /// Index 0 hides Back, 4 hides Next, and anything between shows both; SetInfo runs in every
    /// case.
    /// </summary>
    void CheckBackNext()
    {
        if (currentIndexMini == 0)
        {
            btnBack.gameObject.SetActive(false);
            btnNext.gameObject.SetActive(true);
        }
        else if (currentIndexMini == 4)
        {
            btnNext.gameObject.SetActive(false);
            btnBack.gameObject.SetActive(true);
        }
        else if (currentIndexMini > 0 && currentIndexMini < 4)
        {
            btnBack.gameObject.SetActive(true);
            btnNext.gameObject.SetActive(true);
        }

        uiMiniShip.SetInfo();
    }

    void ClickTabMain()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        tabMainShip.GetComponentInChildren<Gradient>().enabled = false;
        tabMiniShip.GetComponentInChildren<Gradient>().enabled = true;

        tabMainShip.GetComponent<Image>().sprite = sprTabActive;
        tabMiniShip.GetComponent<Image>().sprite = sprTabDeactive;

        groupMain.SetActive(true);
        uiMain.SetActive(true);
        groupMini.SetActive(false);
        uiMini.SetActive(false);

        selectMain.SetActive(true);
        selectMini.SetActive(false);

        txtPieceLock.text = Singleton<ItemManager>.Instance.GetPiece().ToString() + "/" + SyncDataUtil.PIECE_UNLOCK_GUN10;
        txtPieceUnlock.text = Singleton<ItemManager>.Instance.GetPiece().ToString();
    }

    public void ClickTabMini()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        tabMainShip.GetComponentInChildren<Gradient>().enabled = true;
        tabMiniShip.GetComponentInChildren<Gradient>().enabled = false;

        tabMainShip.GetComponent<Image>().sprite = sprTabDeactive;
        tabMiniShip.GetComponent<Image>().sprite = sprTabActive;

        groupMain.SetActive(false);
        uiMain.SetActive(false);
        groupMini.SetActive(true);
        uiMini.SetActive(true);

        selectMain.SetActive(false);
        selectMini.SetActive(true);

        int id = 0;

        // Keeps the highest owned 1-based id: with ships 1 and 3 owned it selects index 2. If none
        // is owned, the index is left as it was and nothing is selected.
        for (int i = 1; i <= 5; i++)
        {
            if (Singleton<ItemManager>.Instance.GetMiniShip(i) == 1)
            {
                id = i;
            }
        }
        if (id != 0)
        {
            ClickSelectMini(id - 1);

        }
    }

    /// <summary>
    /// The chosen button gets image state 1 after HideAllMini has set all five to state 0.
    /// </summary>
    public void ClickSelectMini(int indexShip)
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        currentIndexMini = indexShip;
        HideAllMini();
        btnMiniShip[currentIndexMini].GetComponent<ImageChange>().ChangeImageUI(1, false);
        listMiniShip[currentIndexMini].SetActive(true);
        txtNameMini.text = listNameMini[currentIndexMini];
        CheckBackNext();
    }

    void HideAllMini()
    {
        for (int i = 0; i < 5; i++)
        {
            listMiniShip[i].SetActive(false);
            btnMiniShip[i].GetComponent<ImageChange>().ChangeImageUI(0, false);
        }
    }

    /// <summary>
    /// Maps level 1–10 to stars: 1–3 gives 1, 4–5 gives 2, 6 gives 3, 7–8 gives 4, 9–10 gives 5.
    /// Any other value leaves all five stars inactive.
    /// </summary>
    public void UpdateStar(int index)
    {
        for (int i = 0; i < 5; i++)
            starMain[i].sprite = sprStarDeactive;

        int stars = 0;

        if (index >= 1 && index <= 3)
        {
            stars = 1;
        }
        else if (index == 4 || index == 5) 
        {
            stars = 2;
        }
        else if(index == 6)
        {
            stars = 3;
        }
        else if (index == 7 || index == 8)
        {
            stars = 4;
        }
        else if (index == 9 || index == 10)
        {
            stars = 5;
        }

        for (int i = 0; i < stars; i++)
        {
            starMain[i].sprite = sprStarActive;
        }


    }
}
