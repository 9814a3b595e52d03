/*
 * Drives the upgrade panel for five mini ships. It reads the selected index from
 * UIUpgradeShip.instance.currentIndexMini and keeps ownership, power and currencies in the
 * ItemManager singleton. The unlock and upgrade buttons each check a cost from the per-index
 * tables, spend it and write the new state. They then call SetInfo to redraw and notify effects,
 * combat power, achievements and analytics. SetInfo is the one redraw path: it sets stars and the
 * prerequisite hint, then builds either the owned view (power pips, upgrade costs) or the locked
 * view (unlock costs, ticket progress).
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIMiniShip : MonoBehaviour
{
    /// <summary>
    /// Static handle assigned in Awake so UIUpgradeShip and other components can reach this panel;
    /// a second instance would overwrite it.
    /// </summary>
    public static UIMiniShip instance;

    [Header("MiniShip1")]
    public List<Image> imgIndexShip1;
    [Header("MiniShip2")]
    public List<Image> imgIndexShip2;
    [Header("MiniShip3")]
    public List<Image> imgIndexShip3;
    [Header("MiniShip4")]
    public List<Image> imgIndexShip4;
    [Header("MiniShip5")]
    public List<Image> imgIndexShip5;

    /// <summary>
    /// One object per mini ship, indexed 0–4; when the ship is owned, SetInfo hides all of them and
    /// shows only the current one.
    /// </summary>
    public GameObject[] unlockShip;

    [Header("Other")]
    public GameObject uiUnlock;

    public Button btnUpgradeTicket;
    public Button btnUpgradePiece;
    public Button btnUnlockTicket;
    public Button btnUnlockPiece;

    public Text txtUnlockGold;
    public Text txtUnlockPiece;
    public Text txtUnlockTicket;

    public Text txtUpgradePiece;
    public Text txtUpgradeGold;
    public Text txtUpgradeTicket;

    public Button btnTryNow;

    public Text txtTicket;

    public Sprite sprActive;

    /// <summary>
    /// Overlays shown on both upgrade buttons once power reaches 10, the same cap the upgrade
    /// handlers stop at.
    /// </summary>
    public GameObject upgradeMaxTicket;
    public GameObject upgradeMaxPiece;

    /// <summary>
    /// Hint shown by CheckRequireUnlock when the ship before the selected one is not owned yet.
    /// </summary>
    public GameObject requireUnlockObj;
    public Text txtRequireUnlock;

    public Image[] imgStar;
    public Sprite sprStarActive;
    public Sprite sprStarDeActive;

    /// <summary>
    /// Cost tables indexed by currentIndexMini (0–4). requireUpgrade is both the ticket cost and
    /// the piece cost of one upgrade, and upgrade gold is charged only on the ticket path; at index
    /// 2 an upgrade costs 3 tickets plus 3000 gold, or 3 pieces.
    /// </summary>
    int[] requireUpgrade = { 1, 2, 3, 4, 5 };
    int[] requireUpgradeGold = { 1000, 2000, 3000, 4000, 5000 };
    /// <summary>
    /// Unlock costs use the same indexing: at index 4 unlocking takes 50 tickets plus 26000 gold,
    /// or 50 pieces with no gold.
    /// </summary>
    int[] requireUnlock = { 10, 20, 30, 40, 50 };
    int[] requireUnlockGold = { 2000, 5000, 10000, 17000, 26000 };

    /// <summary>
    /// Lit stars per mini ship index; SetInfo lights the first numberStar[index] of the five star
    /// images, so index 3 lights three.
    /// </summary>
    int[] numberStar = { 1, 2, 3, 3, 4 };

    private void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        btnUpgradeTicket.onClick.AddListener(() => { ClickUpgradeTicket(); });
        btnUpgradePiece.onClick.AddListener(() => { ClickUpgradePiece(); });
        btnUnlockTicket.onClick.AddListener(() => { ClickUnlockTicket(); });
        btnUnlockPiece.onClick.AddListener(() => { ClickUnlockPiece(); });
        btnTryNow.onClick.AddListener(() => { ClickTryNow(); });
        // Listeners are wired first, then SetInfo fills the panel; it reads
        // UIUpgradeShip.instance, which that component sets in Awake, and Unity runs the scene's
        // Awake calls before any Start.
        SetInfo();
    }

    /// <summary>
    /// Resets level, difficulty and the main-ship choices to 0, and stores the selected mini ship
    /// as a 1-based id (index + 1) for the trial. It then loads the "Loading" scene; the static
    /// fields set here outlive the scene load.
    /// </summary>
    private void ClickTryNow()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        GameManager.levelScene = 0;
        GameManager.difficultLevelCampaign = 0;
        ItemManager.startShip = 0;
        ItemManager.shipTryNow = 0;
        ItemManager.miniShipTryNow = UIUpgradeShip.instance.currentIndexMini + 1;
        DialogItemManager.check = true;
        Singleton<WaitScene>.Instance.LoadScene("Loading");
    }

    /// <summary>
    /// Tickets are checked before gold, so a player short on both sees the ticket message. On
    /// success gold and tickets are each passed the negative cost, the ship is marked owned by its
    /// 1-based id, and SetInfo redraws before CP and achievements are updated. Analytics records
    /// method 1 for tickets. Each failure opens a confirm dialog whose accept callback opens the
    /// in-app shop on tab 0 for gold or tab 2 for tickets.
    /// </summary>
    private void ClickUnlockTicket()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        if (Singleton<ItemManager>.Instance.GetTicketMiniship() >= requireUnlock[UIUpgradeShip.instance.currentIndexMini])
        {
            if (Singleton<GoldInapp>.Instance.CheckGold(requireUnlockGold[UIUpgradeShip.instance.currentIndexMini]))
            {
                Singleton<GoldInapp>.Instance.UpdateGold(-requireUnlockGold[UIUpgradeShip.instance.currentIndexMini], SpendGold.UpgradeMiniShip);
                Singleton<ItemManager>.Instance.SetTicketMiniship(-requireUnlock[UIUpgradeShip.instance.currentIndexMini]);
                Singleton<ItemManager>.Instance.SetMiniShip(UIUpgradeShip.instance.currentIndexMini + 1);

                Singleton<IconPickUpgrade>.Instance.ShowFxUnlock();

                SetInfo();
                Singleton<IconPickUpgrade>.Instance.UpdateCP();
                Singleton<AchivermentManager>.Instance.UpdateOwnDrone();

                Singleton<AnalysticManager>.Instance.BuyMiniShip(UIUpgradeShip.instance.currentIndexMini + 1, 1, PlayerPrefs.GetInt("Level"));


            }
            else
            {
                ABIPlugins.SingletonPopup<DialogConfirm>.Instance.Show(Localization.LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_not_enough_gold), () =>
                {
                    ABIPlugins.SingletonPopup<DialogInapp>.Instance.Show(0, false);
                }, null);
            }

        }
        else
        {
            ABIPlugins.SingletonPopup<DialogConfirm>.Instance.Show(Localization.LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.txt_not_enough_drone_ticket_unlock), () =>
            {
                ABIPlugins.SingletonPopup<DialogInapp>.Instance.Show(2, false);
            }, null);
        }
    }

    /// <summary>
    /// The piece unlock spends pieces equal to the ticket cost and charges no gold; analytics
    /// records method 2. Its failure dialog has no accept callback, so no shop opens.
    /// </summary>
    private void ClickUnlockPiece()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        if (Singleton<ItemManager>.Instance.GetPiece() >= requireUnlock[UIUpgradeShip.instance.currentIndexMini])
        {
            Singleton<ItemManager>.Instance.AddPiece(-requireUnlock[UIUpgradeShip.instance.currentIndexMini]);
            Singleton<ItemManager>.Instance.SetMiniShip(UIUpgradeShip.instance.currentIndexMini + 1);

            Singleton<IconPickUpgrade>.Instance.ShowFxUnlock();

            SetInfo();
            Singleton<IconPickUpgrade>.Instance.UpdateCP();
            Singleton<AchivermentManager>.Instance.UpdateOwnDrone();
            Singleton<AnalysticManager>.Instance.BuyMiniShip(UIUpgradeShip.instance.currentIndexMini + 1, 2, PlayerPrefs.GetInt("Level"));


        }
        else
        {
            ABIPlugins.SingletonPopup<DialogConfirm>.Instance.Show(Localization.LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.txt_not_enough_legend_piece_unlock), null, null);
        }
    }

    private void ClickUpgradeTicket()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        // Both guards come after the click sound, so a blocked click still plays it: one waits for
        // a running upgrade effect, the other stops at power 10.
        if (Singleton<IconPickUpgrade>.Instance.isUpgrade)
            return;

        if (Singleton<ItemManager>.Instance.GetPowerMiniShip(UIUpgradeShip.instance.currentIndexMini + 1) >= 10)
            return;

        if (Singleton<ItemManager>.Instance.GetTicketMiniship() >= requireUpgrade[UIUpgradeShip.instance.currentIndexMini])
        {
            if (Singleton<GoldInapp>.Instance.CheckGold(requireUpgradeGold[UIUpgradeShip.instance.currentIndexMini]))
            {
                Singleton<GoldInapp>.Instance.UpdateGold(-requireUpgradeGold[UIUpgradeShip.instance.currentIndexMini], SpendGold.UpgradeMiniShip);
                Singleton<ItemManager>.Instance.SetTicketMiniship(-requireUpgrade[UIUpgradeShip.instance.currentIndexMini]);
                Singleton<ItemManager>.Instance.SetPowerMiniShip(UIUpgradeShip.instance.currentIndexMini + 1);
                // SetInfo runs before ShowFxUpgrade, so the new pip is already drawn when the
                // effect starts; afterwards CP, analytics (method 1) and the daily quests are
                // updated.
                SetInfo();

                Singleton<IconPickUpgrade>.Instance.ShowFxUpgrade();

                Singleton<IconPickUpgrade>.Instance.UpdateCP();


                Singleton<AnalysticManager>.Instance.UpdateMiniShip(UIUpgradeShip.instance.currentIndexMini + 1, 1, 1, PlayerPrefs.GetInt("Level"));
                DailyQuestManager.UpdateData(1, TypeDailyQuest.OTHER, 25);
            }
            else
            {
                ABIPlugins.SingletonPopup<DialogConfirm>.Instance.Show(Localization.LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_not_enough_gold), () =>
                {
                    ABIPlugins.SingletonPopup<DialogInapp>.Instance.Show(0, false);
                }, null);
            }

        }
        else
        {
            ABIPlugins.SingletonPopup<DialogConfirm>.Instance.Show("Not enough Drone Ticket to upgrade Drone! Get more?", () =>
            {
                ABIPlugins.SingletonPopup<DialogInapp>.Instance.Show(2, false);
            }, null);
        }
    }

    /// <summary>
    /// Same guards and order as the ticket upgrade, but it costs requireUpgrade pieces only, with
    /// no gold; analytics records method 2.
    /// </summary>
    private void ClickUpgradePiece()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        if (Singleton<IconPickUpgrade>.Instance.isUpgrade)
            return;

        if (Singleton<ItemManager>.Instance.GetPowerMiniShip(UIUpgradeShip.instance.currentIndexMini + 1) >= 10)
            return;

        if (Singleton<ItemManager>.Instance.GetPiece() >= requireUpgrade[UIUpgradeShip.instance.currentIndexMini])
        {
            Singleton<ItemManager>.Instance.AddPiece(-requireUpgrade[UIUpgradeShip.instance.currentIndexMini]);
            Singleton<ItemManager>.Instance.SetPowerMiniShip(UIUpgradeShip.instance.currentIndexMini + 1);
            SetInfo();

            Singleton<IconPickUpgrade>.Instance.ShowFxUpgrade();

            Singleton<IconPickUpgrade>.Instance.UpdateCP();


            Singleton<AnalysticManager>.Instance.UpdateMiniShip(UIUpgradeShip.instance.currentIndexMini + 1, 1, 2, PlayerPrefs.GetInt("Level"));
            DailyQuestManager.UpdateData(1, TypeDailyQuest.OTHER, 25);
        }
        else
        {
            ABIPlugins.SingletonPopup<DialogConfirm>.Instance.Show("Not enough Legendary Piece to upgrade Drone!", null, null);
        }
    }

    public void SetInfo()
    {

        // Star loop always touches five entries, so imgStar needs at least five images.
        for (int i = 0; i < 5; i++)
        {
            if (i < numberStar[UIUpgradeShip.instance.currentIndexMini])
            {
                imgStar[i].sprite = sprStarActive;
            }
            else
            {
                imgStar[i].sprite = sprStarDeActive;
            }
        }
        // The prerequisite hint is refreshed whether or not the selected ship is owned.
        CheckRequireUnlock();
        // GetMiniShip takes a 1-based id and returns 1 for an owned ship, hence index + 1.
        if (Singleton<ItemManager>.Instance.GetMiniShip(UIUpgradeShip.instance.currentIndexMini + 1) == 1)
        {
            btnUnlockTicket.gameObject.SetActive(false);
            btnUnlockPiece.gameObject.SetActive(false);
            uiUnlock.SetActive(true);
            // All five ship objects are hidden before the current one is shown, so a previously
            // selected ship never stays visible.
            for (int i = 0; i < 5; i++)
            {
                unlockShip[i].SetActive(false);
            }
            unlockShip[UIUpgradeShip.instance.currentIndexMini].SetActive(true);
            if (Singleton<ItemManager>.Instance.GetPowerMiniShip(UIUpgradeShip.instance.currentIndexMini + 1) >= 10)
            {
                upgradeMaxPiece.SetActive(true);
                upgradeMaxTicket.SetActive(true);
            }
            else
            {
                upgradeMaxPiece.SetActive(false);
                upgradeMaxTicket.SetActive(false);

                txtUpgradeTicket.text = requireUpgrade[UIUpgradeShip.instance.currentIndexMini].ToString();
                txtUpgradeGold.text = requireUpgradeGold[UIUpgradeShip.instance.currentIndexMini].ToString();
                txtUpgradePiece.text = requireUpgrade[UIUpgradeShip.instance.currentIndexMini].ToString();

            }
            // The owned view shows the bare ticket count, while the locked view below shows count
            // over unlock cost, e.g. 12 tickets at index 2 gives "12/30".
            txtTicket.text = Singleton<ItemManager>.Instance.GetTicketMiniship().ToString();
            // SetIndexPower only gives the active sprite to pips below the current power; it does
            // not touch the others.
            SetIndexPower();

        }
        else
        {
            btnUnlockTicket.gameObject.SetActive(true);
            btnUnlockPiece.gameObject.SetActive(true);
            uiUnlock.SetActive(false);

            txtUnlockTicket.text = requireUnlock[UIUpgradeShip.instance.currentIndexMini].ToString();
            txtUnlockGold.text = requireUnlockGold[UIUpgradeShip.instance.currentIndexMini].ToString();
            txtUnlockPiece.text = requireUnlock[UIUpgradeShip.instance.currentIndexMini].ToString();

            txtTicket.text = Singleton<ItemManager>.Instance.GetTicketMiniship().ToString() + "/" + requireUnlock[UIUpgradeShip.instance.currentIndexMini];
        }
    }

    /// <summary>
    /// Power comes from the 1-based ship id, and the switch picks that ship's pip list. With power
    /// 4 at index 1 it sets imgIndexShip2[0] to [3]; an index outside 0–4 changes nothing.
    /// </summary>
    public void SetIndexPower()
    {
        int power = Singleton<ItemManager>.Instance.GetPowerMiniShip(UIUpgradeShip.instance.currentIndexMini + 1);
        for (int i = 0; i < power; i++)
        {
            switch (UIUpgradeShip.instance.currentIndexMini)
            {
                case 0:
                    imgIndexShip1[i].sprite = sprActive;
                    break;
                case 1:
                    imgIndexShip2[i].sprite = sprActive;
                    break;
                case 2:
                    imgIndexShip3[i].sprite = sprActive;
                    break;
                case 3:
                    imgIndexShip4[i].sprite = sprActive;
                    break;
                case 4:
                    imgIndexShip5[i].sprite = sprActive;
                    break;

            }
        }
    }

    /// <summary>
    /// For index &gt; 0 it asks about the previous ship: GetMiniShip is 1-based, so passing
    /// currentIndexMini itself names the ship one step back. If that ship is not owned, its name
    /// from listNameMini is shown in yellow rich text. Index 0 has no prerequisite and always hides
    /// the hint.
    /// </summary>
    private void CheckRequireUnlock()
    {
        if (UIUpgradeShip.instance.currentIndexMini > 0)
        {
            if (Singleton<ItemManager>.Instance.GetMiniShip(UIUpgradeShip.instance.currentIndexMini) == 1)
            {
                requireUnlockObj.SetActive(false);
            }
            else
            {
                requireUnlockObj.SetActive(true);
                txtRequireUnlock.text = "Require unlock <Color=Yellow>" + UIUpgradeShip.instance.listNameMini[UIUpgradeShip.instance.currentIndexMini - 1] + "</Color>";
            }
        }
        else
        {
            requireUnlockObj.SetActive(false);
        }
    }

  
}
