/*
 * Runs the home menu screen. Start hooks up the menu buttons, picks the menu music and shows the
 * avatar. It then chooses between the first-time pack and the sale button, and runs a once-per-day
 * return-gift routine whose state is kept in PlayerPrefs. Most click handlers play the click
 * sound, clear ItemManager.isHome and load another scene through WaitScene; others open a panel in
 * place. Two seconds after Start, a coroutine checks for a running best-sale campaign:
 * CheckBestSalePack walks packs 1 to 5 to pick one that neither a resource check nor a 20-day
 * cooldown rules out, and ShowBestSale stamps that cooldown and shows the matching banner. The
 * leaderboard button can chain a global query and then a country query before it loads the
 * leaderboard scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ABIPlugins;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using Localization;


public class HomeController : Singleton<HomeController> {

    /// <summary>
    /// Return-gift day in the 1 to 28 cycle. It is static, so every instance shares it; Start loads
    /// it from the "DayReturn" pref and writes it back.
    /// </summary>
    public static int dayReturn;
    [SerializeField]
    public Button btnSingleplayer;
    public Button btnMultiplayer;
    public Button btnUpgrade;
    public Button btnDailyTask;
    public Button btnLeader;
    public Button btnService;
    public Button btnSpin;
    public Button btnSetting;

    public Button btnFirsttime;
    public Button btnVip;
    public Button btnCard;
    public Button btnBestSale;
    public GameObject objBestSaleCrystal;
    public GameObject objBestSaleTerminator;
    public GameObject objBestSaleEpic;
    public GameObject objBestSaleBall;
    public GameObject objBestSaleGold;
    public GameObject objBestSaleTicket;
    public GameObject avatarFrame;
    public GameObject backObj;
    public Image imgAvatar;
    public Button btnAvatar;
    public Text txtLevelMax;
    public GameObject notiQuest;

    public GameObject iconShip;
    public List<Sprite> listSprShip;
    public Sprite sprSalePack;
    public Sprite sprSaleGold;
    public Sprite sprSaleCrystal;
    public Sprite sprSaleShip;
    public Sprite sprSaleTicket;
    public Sprite sprTicket;
    public Text txtFirsttime;
    /// <summary>
    /// Set by CheckStartpackSale. True means the first-time start-pack offer is active; false means
    /// the button acts as a sale button. ClickStartpack branches on it.
    /// </summary>
    private bool isStart;
    public bool isSpinning = false;

    public bool isOpenChest;

    private WaitForSeconds waitShowBestSale;

    User user = new User();
    private int sizeSale = 18;
    /// <summary>
    /// The order matters. The pending-navigation flags from DailyQuestManager are checked before
    /// the best-sale coroutine and the daily-gift logic. Any of them returns early, so that visit
    /// skips both the best-sale check and the daily gift.
    /// </summary>
    private void Start()
    {
        if (GAMESTATE.isPushNotification)
        {
            LocalNotification.ClearNotifications();
            NotificationManager.Instance.PushNotification();
            GAMESTATE.isPushNotification = false;
        }
        ItemManager.levelSpecial = 0;
        ItemManager.isSpecialMode = false;
        ItemManager.typeAds = ItemManager.TypeAds.IRONSOURCE;
        WaitScene.Instance.HideLoading();

        // A fresh GameObject holds both leaderboard query components. ClickLeaderboard and its
        // callbacks use them later.
        var queryObject = new GameObject();

        dataLeaderBoardGlobal = queryObject.AddComponent<TestQueryLeaderboard>();
        dataLeaderBoardCountry = queryObject.AddComponent<TestQueryLeaderboardCountry>();

        waitShowBestSale = new WaitForSeconds(2);
        ItemManager.isHome = true;
        ItemManager.isPassCampaign = false;
        CrossAdsManager.Instance.HideFloatAds();
        // The integer Random.Range excludes its upper bound, so this yields only 0 or 1. Each menu
        // track is chosen about half the time.
        var randomMusic = UnityEngine.Random.Range(0, 2);
        if (randomMusic == 0)
        {
            SoundManager.Instance.PlayMusic(GAMESTATE.MUSIC_MENU1, true);
        }
        else
        {
            SoundManager.Instance.PlayMusic(GAMESTATE.MUSIC_MENU2, true);
        }
        btnSingleplayer.onClick.AddListener((() =>
        {
            ClickSingleplayer();
        }));
        btnMultiplayer.onClick.AddListener((() =>
        {
            ClickMultiplayer();
        }));
        btnUpgrade.onClick.AddListener((() =>
        {
            ClickUpgrade();
        }));
        btnDailyTask.onClick.AddListener((() =>
        {
            ClickDailyTask();
        }));
        btnLeader.onClick.AddListener((() =>
        {
            ClickLeaderboard();
        }));
        btnService.onClick.AddListener((() =>
        {
            ClickService();
        }));
        btnSetting.onClick.AddListener((() =>
        {
            ClickSetting();
        }));
        btnVip.onClick.AddListener((() =>
        {
            ClickVip();
        }));
        btnFirsttime.onClick.AddListener((() =>
        {
            ClickStartpack();
        }));
        btnCard.onClick.AddListener((() =>
        {
            ClickCard();
        }));
        btnSpin.onClick.AddListener((() =>
        {
            ClickSpin();
        }));



        btnAvatar.onClick.AddListener((() =>
        {
            ClickAvatar();
        }));

        txtLevelMax.text = "Lv " + PlayerPrefs.GetInt("Level", 0);

        // The leaderboard button is shown or hidden once, from the reachability state at scene
        // start.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            btnLeader.gameObject.SetActive(false);
        }
        else
        {
            btnLeader.gameObject.SetActive(true);
        }


        SetAvatarFB();
        CheckShowAvatar(true);
        CheckStartpackSale();
        // Spin, invite and chest requests stored by the daily quest flow are handled here. The
        // spin and invite flags are cleared once used; the chest flag is not cleared here.
        if (DailyQuestManager.isGoSpin)
        {
            SpinController.Instance.Show();
            DailyQuestManager.isGoSpin = false;
            return;
        }
        if (DailyQuestManager.isGoInvite)
        {
            UIService.Instance.Show();
            DailyQuestManager.isGoInvite = false;
            return;
        }
        if (DailyQuestManager.isGoChest)
        {
            SpinController.Instance.Show();
            return;
        }

        StartCoroutine(WaitCheckBestSale());
        DailyQuestManager.instance.ActiveDailyQuest();
        DailyQuestManager.SavePrefCurrent();
        CheckNotifiQuest();
        // A zero "DayNew" marks the first recorded visit. The code only stores today's day and
        // year, and shows no gift.
        if (PlayerPrefs.GetInt("DayNew", 0) == 0)
        {
            PlayerPrefs.SetInt("DayNew", TimeFromToGoogle.Instance.Now().DayOfYear);
            PlayerPrefs.SetInt("YearNew", TimeFromToGoogle.Instance.Now().Year);
        }
        else
        {
            dayReturn = PlayerPrefs.GetInt("DayReturn", 0);
            var allDay = PlayerPrefs.GetInt("AllDayReturn", 0);
            // At level 2 or below no gift is given, and DayNew is not updated. The same check
            // repeats on every visit until the level passes 2.
            if (PlayerPrefs.GetInt("Level", 0) <= 2)
            {
                ItemManager.isCheckRentGun = true;
                return;
            }
            // If the clock reads a year earlier than the stored one, the gift is skipped and the
            // stored date is left as it is.
            if (TimeFromToGoogle.Instance.Now().Year < PlayerPrefs.GetInt("YearNew", 0))
            {
                ItemManager.isCheckRentGun = true;
                return;
            }
            // When dayReturn is 0, the same-day check below is skipped. So the first visit that
            // passes the level check grants gift day 1 even on the day the first visit was
            // recorded.
            if (dayReturn != 0)
            {
                // Already counted today: same year, and the day is not after the stored one.
                // Example: stored day 150 with today 150 returns here; today 151 goes on to the
                // gift.
                if (TimeFromToGoogle.Instance.Now().Year == PlayerPrefs.GetInt("YearNew", 0) && TimeFromToGoogle.Instance.Now().DayOfYear <= PlayerPrefs.GetInt("DayNew", 0))
                {
                    ItemManager.isCheckRentGun = true;
                    return;
                }
            }
            // The consecutive-day streak grows only when today is exactly one day after the last
            // visit, Jan 1 after Dec 31 included.
            if (TimeFromToGoogle.Instance.Now().AddDays(-1).DayOfYear == PlayerPrefs.GetInt("DayNew", 0) && TimeFromToGoogle.Instance.Now().AddDays(-1).Year == PlayerPrefs.GetInt("YearNew", 0))
            {
                // isCheckRentGun is set false only when the streak grows. When the streak resets,
                // this path leaves it unchanged.
                ItemManager.isCheckRentGun = false;
                allDay++;
            }
            else
            {
                allDay = 0;
            }
            // The gift cycles through days 1 to 28. Example: stored 27 becomes 28, and stored 28
            // wraps to 1.
            if (dayReturn < 28)
            {
                dayReturn++;
            }
            else
            {
                dayReturn = 1;
            }

            // The gift panel opens before the new date is saved. Everything below persists the
            // visit and reports the counters to the analytics events.
            UIDailyGiftNew.Instance.Show(dayReturn);
            PlayerPrefs.SetInt("DayNew", TimeFromToGoogle.Instance.Now().DayOfYear);
            PlayerPrefs.SetInt("YearNew", TimeFromToGoogle.Instance.Now().Year);
            PlayerPrefs.SetInt("DayReturn", dayReturn);
            PlayerPrefs.SetInt("ActiveDay", PlayerPrefs.GetInt("ActiveDay", 0) + 1);
            PlayerPrefs.SetInt("AllDayReturn", allDay);
            FBManager.Instance.PutEventFB("AllDayReturn", allDay);
            FBManager.Instance.PutEventFB("DayReturn", dayReturn);
            FBManager.Instance.PutEventFB("ActiveDay", PlayerPrefs.GetInt("ActiveDay"));
            // The daily quests are activated and saved a second time after this pref reset, and
            // the quest badge is checked again.
            PlayerPrefs.SetInt("IsNewDailyQuest1", 0);
            DailyQuestManager.instance.ActiveDailyQuest();
            DailyQuestManager.SavePrefCurrent();
            CheckNotifiQuest();
        }
    }

    /// <summary>
    /// Waits a fixed 2 seconds, then shows either the best-sale offer or the first-time button. The
    /// two are mutually exclusive on the button row.
    /// </summary>
    private IEnumerator WaitCheckBestSale()
    {
        yield return new WaitForSeconds(2);
        if (GAMESTATE.isBestSale)
        {
            // CheckBestSalePack must run first, because it writes ItemManager.packBestSaling,
            // which the next two lines read.
            CheckBestSalePack(GAMESTATE.dataBestSale.type);
            ShowBestSale(ItemManager.packBestSaling);
            // The best-sale popup opens automatically only while ItemManager.isBestSaleShowed is
            // false. The banner itself is shown regardless.
            if (!ItemManager.isBestSaleShowed)
                UIBestSale.Instance.Show(ItemManager.packBestSaling);
            btnFirsttime.gameObject.SetActive(false);
            Singleton<GoldInapp>.Instance.ActiveSpriteSale();
        }
        else
        {
            btnFirsttime.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Only ever turns the quest badge on; this method never hides it.
    /// </summary>
    public void CheckNotifiQuest()
    {
        if (DailyQuestManager.GetNotifiCation())
        {
            notiQuest.SetActive(true);
        }
    }

    /// <summary>
    /// Sale mode is chosen when all five start packs 2 to 6 are bought, or when "Pass3Days" is 1.
    /// Otherwise the button shows the first-time title and isStart becomes true.
    /// </summary>
    public void CheckStartpackSale()
    {
        int count = 0;
        // The loop runs i = 2 to 6, which is five prefs, so count == 5 means every one is set to
        // 1.
        for (int i = 2; i < 7; i++)
        {
            if (PlayerPrefs.GetInt("StartPack" + i, 0) == 1)
            {
                count++;
            }
        }
        if (count == 5)
        {
            isStart = false;
            SetIconSale();
            txtFirsttime.text = LocalizationManager.Instance.GetLocalizedValue("title_sale");
            return;
        }
        if (PlayerPrefs.GetInt("Pass3Days", 0) == 1)
        {
            isStart = false;
            SetIconSale();
            txtFirsttime.text = LocalizationManager.Instance.GetLocalizedValue("title_sale");
        }
        else
        {
            isStart = true;
            txtFirsttime.text = LocalizationManager.Instance.GetLocalizedValue("title_firsttime");
        }
    }

    /// <summary>
    /// Maps the "ItemSale" id to the button sprite, and to an extra icon for ticket and ship sales.
    /// Ids 0-3, 9, 11, 14 and 15 show the pack sprite. 10 shows gold, 12 crystal, 4 the ticket, and
    /// 5-8, 13 and 16 a ship. Any other id leaves the button sprite unchanged and the icon hidden.
    /// </summary>
    public void SetIconSale()
    {
        // The icon is hidden first, so only the ticket and ship branches end with it visible.
        iconShip.SetActive(false);
        // With no stored value, GetInt returns 0, which falls in the 0-3 pack range.
        if (PlayerPrefs.GetInt("ItemSale") == 10)
        {
            btnFirsttime.GetComponent<Image>().sprite = sprSaleGold;
        }
        else if (PlayerPrefs.GetInt("ItemSale") == 12)
        {
            btnFirsttime.GetComponent<Image>().sprite = sprSaleCrystal;
        }
        else if (PlayerPrefs.GetInt("ItemSale") == 4)
        {
            iconShip.SetActive(true);
            btnFirsttime.GetComponent<Image>().sprite = sprSaleTicket;
        }
        else if (PlayerPrefs.GetInt("ItemSale") >= 0 && PlayerPrefs.GetInt("ItemSale") <= 3)
        {
            btnFirsttime.GetComponent<Image>().sprite = sprSalePack;
        }
        else if (PlayerPrefs.GetInt("ItemSale") == 9 || PlayerPrefs.GetInt("ItemSale") == 11 || PlayerPrefs.GetInt("ItemSale") == 14 || PlayerPrefs.GetInt("ItemSale") == 15)
        {
            btnFirsttime.GetComponent<Image>().sprite = sprSalePack;
        }
        else if (PlayerPrefs.GetInt("ItemSale") >= 5 && PlayerPrefs.GetInt("ItemSale") <= 8)
        {
            iconShip.SetActive(true);
            btnFirsttime.GetComponent<Image>().sprite = sprSaleShip;
        }
        else if (PlayerPrefs.GetInt("ItemSale") == 13 || PlayerPrefs.GetInt("ItemSale") == 16)
        {
            iconShip.SetActive(true);
            btnFirsttime.GetComponent<Image>().sprite = sprSaleShip;
        }
        // Picks the icon sprite. Ship ids 5, 6, 7, 8, 13 and 16 map in order to listSprShip[0]
        // through [5], so the list needs at least six entries.
        switch (PlayerPrefs.GetInt("ItemSale"))
        {
            case 4:
                iconShip.GetComponent<Image>().sprite = sprTicket;
                iconShip.GetComponent<Image>().SetNativeSize();
                break;
            case 5:
                iconShip.GetComponent<Image>().sprite = listSprShip[0];
                break;
            case 6:
                iconShip.GetComponent<Image>().sprite = listSprShip[1];
                break;
            case 7:
                iconShip.GetComponent<Image>().sprite = listSprShip[2];
                break;
            case 8:
                iconShip.GetComponent<Image>().sprite = listSprShip[3];
                break;
                case 13:
                iconShip.GetComponent<Image>().sprite = listSprShip[4];
                break;
                case 16:
                iconShip.GetComponent<Image>().sprite = listSprShip[5];
                break;
        }
        // Native size is applied only when the icon is visible, which is after the ticket or ship
        // branches.
        if (iconShip.activeInHierarchy)
        {
            iconShip.GetComponent<Image>().SetNativeSize();
        }
        btnFirsttime.GetComponent<Image>().SetNativeSize();
    }

    /// <summary>
    /// The x2 purchase prefs are reset before anything else, so they are cleared even when a best
    /// sale is running and the method returns early.
    /// </summary>
    public void ActiveSalePack()
    {
        PlayerPrefs.SetInt("x2Inapp1", 0);
        PlayerPrefs.SetInt("x2Inapp2", 0);
        PlayerPrefs.SetInt("x2Inapp3", 0);
        PlayerPrefs.SetInt("x2Inapp4", 0);
        PlayerPrefs.SetInt("x2Inapp5", 0);
        PlayerPrefs.SetInt("x2Inapp6", 0);
        PlayerPrefs.SetInt("x2Crystal", 0);

        if (GAMESTATE.isBestSale)
        {
            return;
        }
        // The random sale dialog opens only above level 3. Its completion callback does nothing.
        if (PlayerPrefs.GetInt("Level", 0) > 3)
        {
            DialogSaleItem.Instance.ShowRandom((() =>
            {
            }), true);
        }

        if (PlayerPrefs.GetInt("ItemSale") == 10 || PlayerPrefs.GetInt("ItemSale") == 12)
        {
            Singleton<GoldInapp>.Instance.ActiveSpriteSale();
        }
        // Refreshes isStart, the button title and the sale icon after the sale has been activated.
        CheckStartpackSale();
    }
    public void ClickService()
    {
        CheckShowAvatar(false);
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        UIService.Instance.Show();
    }
    public void ClickStartpack()
    {
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        // A false isStart opens the sale dialog for the stored "ItemSale" id.
        if (!isStart)
        {
            DialogSaleItem.Instance.Show(PlayerPrefs.GetInt("ItemSale", 0), true);
        }
        else if (PlayerPrefs.GetInt("Pass3Days", 0) == 1)
        {
            StartPackController.Instance.Show();
        }
        else
        {
            // If the next start pack is already bought, the stored index moves forward one step
            // first. Example: current 3 with "StartPack4" = 1 moves to 4. An index of 6 or more
            // opens the full start-pack list instead of a recommendation.
            int currentStartPack = ItemManager.Instance.GetCurrentStartPack();
            if (PlayerPrefs.GetInt("StartPack" + (currentStartPack + 1), 0) == 1)
            {
                ItemManager.Instance.SetCurrentStartPack();
                currentStartPack++;
            }
            if (currentStartPack >= 6)
            {
                StartPackController.Instance.Show();
            }
            else
            {
                UIRecommendStartpack.Instance.Show(currentStartPack);
            }
        }
    }

    void ClickLeaderboard()
    {
        ItemManager.isLoginFBInvite = false;
        ItemManager.isHome = false;
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        // When FirebaseManager.GEttop30 is false, the leaderboard scene loads directly with no
        // query.
        if (FirebaseManager.GEttop30)
        {
            // The ABI server path shows a waiting panel and chains global, then country, through
            // OnResultGlobal and OnResultCountry. Only a successful country result hides the panel
            // and loads the scene; OnError hides it and passes the error text.
            if (GameContext.Instance.usingAbiServerForGlobalLeaderboard)
            {
                UIWating.Instance.Show();
                dataLeaderBoardGlobal.RequestLeaderBoardGlobal((OnResultGlobal), OnError);
            }
            else
            {
                // The Firebase path loads the scene only when the callback reports success. A
                // failure leaves the player on the home screen.
                FirebaseManager.Instance.Gettop30scorebylive(callback =>
                {
                    Debug.Log(callback);
                    if (callback) WaitScene.Instance.LoadScene("NewLeaderBoard");
                    else return;
                });
            }
        } else
        {
            WaitScene.Instance.LoadScene("NewLeaderBoard");
        }
    }

    void ClickSetting()
    {
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        UISetting.Instance.Show();
    }

    void ClickVip()
    {
        ItemManager.isHome = false;
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        WaitScene.Instance.LoadScene("Vip");
    }

    void ClickDailyTask()
    {
        ItemManager.isHome = false;
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        WaitScene.Instance.LoadScene("DailyTask");
    }

    void ClickUpgrade()
    {
        ItemManager.isHome = false;
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        WaitScene.Instance.LoadScene("Upgrade");
    }

    void ClickMultiplayer()
    {
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        // Without a connection nothing else happens after the click sound, and ItemManager.isHome
        // stays true.
        if (!RoomManager.CheckConnection())
        {
            return;
        }
        else
        {
            ItemManager.isHome = false;
            // The PvP connection starts before the scene change, so it runs while the next scene
            // loads.
            PvPGameFlowHandler.Instance.Connect();
            WaitScene.Instance.LoadScene("EndLessChose");
        }
     
    }

    void ClickBossWorld()
    {
    }

    void ClickSingleplayer()
    {
        ItemManager.isHome = false;
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        WaitScene.Instance.LoadScene("ChoseLevel");
    }
    void ClickCard()
    {
        ItemManager.isHome = false;
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        WaitScene.Instance.LoadScene("Card");
    }

    void ClickSpin()
    {
        CheckShowAvatar(false);
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        SpinController.Instance.Show();
    }
    /// <summary>
    /// Toggles between the avatar frame and the back object; exactly one of the two is active
    /// afterwards.
    /// </summary>
    public void CheckShowAvatar(bool isShow)
    {
        backObj.SetActive(!isShow);
        avatarFrame.SetActive(isShow);
    }

    void SetAvatarFB()
    {
        // The Facebook picture is requested only while logged in. Otherwise imgAvatar keeps its
        // current sprite.
        if (FB.IsLoggedIn)
        {
            user = GAMESTATE.Us;
            Setimagewithid(imgAvatar, user.k);
        }
    }

    /// <summary>
    /// Requests a 111x111 profile picture through the Graph API. On an error, or when no texture is
    /// returned, the image is left unchanged. Otherwise a 111x111 sprite with a centered pivot is
    /// cut from the texture's bottom-left corner.
    /// </summary>
    public void Setimagewithid(Image ava, string id)
    {
        FB.API(Getpicture(id, 111, 111), HttpMethod.GET, delegate (IGraphResult result)
        {
            if (result.Error != null)
            {
                return;
            }
            if (result.Texture == null)
            {
                return;
            }
            if (result.Texture != null)
            {
                ava.sprite = Sprite.Create(result.Texture, new Rect(0f, 0f, 111f, 111f), new Vector2(0.5f, 0.5f));
            }
        });
    }

    /// <summary>
    /// Builds the picture path and adds only the options that were given. Example: id "123" with
    /// width and height 111 gives "/123/picture?g&amp;width=111&amp;height=111". With no options
    /// the result is just "/123/picture".
    /// </summary>
    public static string Getpicture(string facebookID, int? width = null, int? height = null, string type = null, bool onlyURL = false)
    {
        string facebookUrl = string.Format("/{0}/picture", facebookID);
        string query = width != null ? "&width=" + width.ToString() : string.Empty;
        query += height != null ? "&height=" + height.ToString() : string.Empty;
        query += type != null ? "&type=" + type : string.Empty;
        query += onlyURL ? "&redirect=false" : string.Empty;

        if (query != string.Empty)
            facebookUrl = string.Format("{0}?g{1}", facebookUrl, query);

        return facebookUrl;
    }

    /// <summary>
    /// GAMESTATE.Us is read again at click time, so the panel gets the current user and whatever
    /// sprite the avatar image holds at that moment.
    /// </summary>
    void ClickAvatar()
    {
        user = GAMESTATE.Us;
        UIFriendLeaderboard.Instance.Show(user, imgAvatar.sprite, true);
    }

    void ClickBestSale()
    {
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        UIBestSale.Instance.Show(ItemManager.packBestSaling);
    }

    /// <summary>
    /// The 20-day cooldown stamp is written only when "SaveDaySale" for this pack is 0.
    /// CheckBestSalePack resets that flag to 0 when it selects a pack, so selecting a pack restarts
    /// its stamp here.
    /// </summary>
    void ShowBestSale(int targetPack)
    {
        if (PlayerPrefs.GetInt("SaveDaySale" + targetPack, 0) == 0)
        {
            ItemManager.Instance.WriteTimestamp("TimeBestSale" + targetPack, Singleton<TimeFromToGoogle>.Instance.UtcNow().AddDays(20));
            PlayerPrefs.SetInt("SaveDaySale" + targetPack, 1);
        }
        // Packs 1 to 5 map to the crystal, gold, ticket, terminator and epic banners. Any other
        // value shows no banner but still swaps in the best-sale button.
        switch (targetPack)
        {
            case 1:
                objBestSaleCrystal.SetActive(true);
                break;
            case 2:
                objBestSaleGold.SetActive(true);
                break;
            case 3:
                    objBestSaleTicket.SetActive(true);
                break;
            case 4:
                objBestSaleTerminator.SetActive(true);
                break;
            case 5:
                objBestSaleEpic.SetActive(true);
                break;
            default:
                break;
        }
        btnFirsttime.gameObject.SetActive(false);
        btnBestSale.gameObject.SetActive(true);
        // A listener is added each time this runs.
        btnBestSale.onClick.AddListener((() =>
        {
            ClickBestSale();
        }));
    }

    #region TEST

    public void ClickInitAdmob()
    {
        ItemManager.typeAds = ItemManager.TypeAds.ADMOB;
        AdmobManager.Instance.Init();
    }

    public void ClickInitIron()
    {
        ItemManager.typeAds = ItemManager.TypeAds.IRONSOURCE;
        IronSourceManager.Instance.Init();
    }


    /// <summary>
    /// Hands the ShowDone coroutine to the ad manager before asking it to show the rewarded video.
    /// </summary>
    public void ClickShowAdmobVideo()
    {
        AdmobManager.Instance.AddAction(ShowDone());
        AdmobManager.Instance.ShowVideo();
    }

    public void ClickShowAdmobInter()
    {
        AdmobManager.Instance.ShowInterstitial();
    }


    public void ClickShowIronVideo()
    {
        IronSourceManager.Instance.AddAction(ShowDone());
        IronSourceManager.Instance.ShowVideoAds();
    }

    public void ClickShowIronInter()
    {
        IronSourceManager.Instance.ShowInterAd();
    }

    /// <summary>
    /// Waits half a second, then shows a confirmation dialog.
    /// </summary>
    IEnumerator ShowDone()
    {
        yield return new WaitForSeconds(0.5f);
        DialogConfirm.Instance.Show("Done!");
    }

    /// <summary>
    /// The country query starts only after the global query succeeds.
    /// </summary>
    void OnResultGlobal(bool result)
    {
        if (result)
        {
            dataLeaderBoardCountry.RequestLeaderBoardCountry((OnResultCountry), OnError);
        }
        else return;
    }

    void OnError(string error)
    {
        UIWating.Instance.Hide(error);
    }

    void OnResultCountry(bool result)
    {
        if (result)
        {
            UIWating.Instance.Hide();
            WaitScene.Instance.LoadScene("NewLeaderBoard");
        }
        else return;
    }

    TestQueryLeaderboard dataLeaderBoardGlobal;
    TestQueryLeaderboardCountry dataLeaderBoardCountry;

    DateTime timeBestSale;
    TimeSpan countTimeBestSale;
    /// <summary>
    /// Cooldown length in days. It matches the AddDays(20) stamp written by ShowBestSale.
    /// </summary>
    public const int timeCheckPack = 20;
    /// <summary>
    /// Counts the packs visited by CheckBestSalePack. It is a field, so it keeps counting across
    /// calls on the same instance, and the shown code never resets it.
    /// </summary>
    private int countCheck;

    /// <summary>
    /// The if blocks are sequential, not else-if, so raising targetPack inside one block falls
    /// straight into the next block in the same call. In each block, countTime is the stamped
    /// expiry day-of-year minus today's, clamped at 0. A value from 1 to 19 means the pack is
    /// cooling down and is skipped. A missing stamp defaults to now, which gives 0 and makes the
    /// pack selectable.
    /// </summary>
    private void CheckBestSalePack(int targetPack)
    {
        if (targetPack == 1)
        {
            countCheck++;
            // Example: expiry day 120 with today 110 gives 10, which is under 20 and not 0, so the
            // pack is skipped. Expiry day 110 with today 120 gives -10, which is clamped to 0, so
            // the pack is selected.
            timeBestSale = ItemManager.Instance.ReadTimestamp("TimeBestSale" + targetPack, Singleton<TimeFromToGoogle>.Instance.UtcNow().AddDays(0));

            int countTime = timeBestSale.DayOfYear - Singleton<TimeFromToGoogle>.Instance.UtcNow().DayOfYear;
            Debug.Log(countTime + " " + Singleton<TimeFromToGoogle>.Instance.UtcNow().DayOfYear);
            if (countTime < 0)
            {
                countTime = 0;
            }
            // Crystal pack: also skipped when GoldInapp.CheckCrystal(500) returns true, even if
            // the pack is not cooling down.
            if (Singleton<GoldInapp>.Instance.CheckCrystal(500) || (countTime < timeCheckPack && countTime != 0))
            {
                targetPack++;
                Debug.Log(targetPack);
            }
            else
            {
                ItemManager.packBestSaling = targetPack;
                // Selecting a pack clears its "SaveDaySale" flag, so ShowBestSale will write a
                // fresh 20-day stamp.
                PlayerPrefs.SetInt("SaveDaySale" + targetPack, 0);
            }
        }
        if (targetPack == 2)
        {
            countCheck++;
            timeBestSale = ItemManager.Instance.ReadTimestamp("TimeBestSale" + targetPack, Singleton<TimeFromToGoogle>.Instance.UtcNow().AddDays(0));

            int countTime = timeBestSale.DayOfYear - Singleton<TimeFromToGoogle>.Instance.UtcNow().DayOfYear;
            Debug.Log(countTime + " " + Singleton<TimeFromToGoogle>.Instance.UtcNow().DayOfYear);
            if (countTime < 0)
            {
                countTime = 0;
            }
            // Gold pack: skipped when GoldInapp.CheckGold(500000) returns true, or when it is
            // cooling down.
            if (Singleton<GoldInapp>.Instance.CheckGold(500000) || (countTime < timeCheckPack && countTime != 0))
            {
                targetPack++;
                Debug.Log(targetPack);
            }
            else
            {
                ItemManager.packBestSaling = targetPack;
                PlayerPrefs.SetInt("SaveDaySale" + targetPack, 0);
            }
        }
        if (targetPack == 3)
        {
            countCheck++;
            timeBestSale = ItemManager.Instance.ReadTimestamp("TimeBestSale" + targetPack, Singleton<TimeFromToGoogle>.Instance.UtcNow().AddDays(0));
            int countTime = timeBestSale.DayOfYear - Singleton<TimeFromToGoogle>.Instance.UtcNow().DayOfYear;
            Debug.Log(countTime + " " + Singleton<TimeFromToGoogle>.Instance.UtcNow().DayOfYear);
            if (countTime < 0)
            {
                countTime = 0;
            }
            // Ticket pack: only the cooldown can skip it.
            if (countTime < timeCheckPack && countTime != 0)
            {
                targetPack++;
                Debug.Log(targetPack);
            }
            else
            {
                ItemManager.packBestSaling = targetPack;
                PlayerPrefs.SetInt("SaveDaySale" + targetPack, 0);
            }
        }
        if (targetPack == 4)
        {
            countCheck++;
            timeBestSale = ItemManager.Instance.ReadTimestamp("TimeBestSale" + targetPack, Singleton<TimeFromToGoogle>.Instance.UtcNow().AddDays(0));
            int countTime = timeBestSale.DayOfYear - Singleton<TimeFromToGoogle>.Instance.UtcNow().DayOfYear;
            Debug.Log(countTime + " " + Singleton<TimeFromToGoogle>.Instance.UtcNow().DayOfYear);
            if (countTime < 0)
            {
                countTime = 0;
            }
            // Terminator pack: also skipped when the "SpaceShipNew9" pref is 1.
            if (PlayerPrefs.GetInt("SpaceShipNew9", 0) == 1 || (countTime < timeCheckPack && countTime != 0))
            {
                targetPack++;
                Debug.Log(targetPack);
            }
            else
            {
                ItemManager.packBestSaling = targetPack;
                PlayerPrefs.SetInt("SaveDaySale" + targetPack, 0);
            }
        }
        if (targetPack == 5)
        {
            countCheck++;
            timeBestSale = ItemManager.Instance.ReadTimestamp("TimeBestSale" + targetPack, Singleton<TimeFromToGoogle>.Instance.UtcNow().AddDays(0));
            int countTime = timeBestSale.DayOfYear - Singleton<TimeFromToGoogle>.Instance.UtcNow().DayOfYear;
            Debug.Log(countTime + " " + Singleton<TimeFromToGoogle>.Instance.UtcNow().DayOfYear);
            if (countTime < 0)
            {
                countTime = 0;
            }
            // The epic pack is last. If it is cooling down, the search wraps to pack 1 and
            // recurses while countCheck is 5 or less. Example: a first call with all five packs
            // cooling down reaches 5 here and recurses once. The second pass reaches 10 and
            // settles on pack 1 without clearing its flag.
            if (countTime < timeCheckPack && countTime != 0)
            {
                targetPack = 1;
                Debug.Log(targetPack);
                if (countCheck <= 5)
                {
                    CheckBestSalePack(targetPack);
                }
                else
                {
                    ItemManager.packBestSaling = targetPack;
                    Debug.Log("End:" + targetPack);
                }
            }
            else
            {
                PlayerPrefs.SetInt("SaveDaySale" + targetPack, 0);
                ItemManager.packBestSaling = targetPack;
            }
        }
    }

    #endregion
}
