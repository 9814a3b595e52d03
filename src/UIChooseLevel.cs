/*
 * Drives a level-selection screen with three tabs (campaign, endless, boss), a tournament status
 * panel and a weekly quest panel. Awake caches the level count and hooks the scroll view, so level
 * items far outside the viewport are switched off while scrolling. Start asks for tournament
 * config, wires the buttons, fills the endless stats and hides special levels by progress. Once
 * the saved "Level" reaches 4 it also sets up the weekly quest, then opens a tab chosen from
 * static flags. Tournament events subscribed in OnEnable update the status text. Update ticks the
 * quest cooldown and the waiting clock, sharing timeWaittingQuest and countWaitting with
 * UpdateTime and ClaimWeekyQuest.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ABIPlugins;
using AbiClientLib;
using Localization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIChooseLevel : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it refers to the most recently awakened instance of this screen.
    /// </summary>
    public static UIChooseLevel instance;

    public Text TournamentState;
    public Text TournamentClock;

    public Sprite sprSelect;
    public Sprite sprUnselect;
    public Button btnCampaign;
    public Button btnEndless;
    public Button btnBoss;
    public GameObject groupCampaign;
    public GameObject groupEndless;
    public GameObject groupBoss;
    public Button btnTournament;
    public Image btnTournamentImage;
    public Text txtDataWave;
    public Text txtTimeEndless;
    public Button btnPlayEndless;
    public Button btnHelpEndless;
    public string[] listNameBoss;
    public List<LevelItem> listLevel;
    public List<GameObject> listLevelSpecial;
    public ScrollRect scrollRect;

    [Header("Weeky Quest")] 
    public GameObject questObject;
    public Image iconQuest;
    public List<Sprite> listSprQuest;
    public Text txtQuest;
    public Text txtTimeQuest;
    public Text txtRewardTicket;
    public Text txtRewardCoin;
    public Image imgCoin;
    public GameObject rewardQuest;
    public Button btnClaimQuest;
    public Sprite sprCoin;
    public Sprite sprCrystal;
    
    private bool isCountTime = false;
    /// <summary>
    /// Deadline before which the next weekly quest cannot be claimed, read from the
    /// "TimeWaittingQuest" timestamp in UpdateTime.
    /// </summary>
    private DateTime timeWaittingQuest;
    /// <summary>
    /// Remaining wait, computed as timeWaittingQuest minus now, where a positive value means the
    /// quest is still waiting. Update only recomputes it while positive, so after it reaches zero
    /// it stays there until UpdateTime runs again.
    /// </summary>
    private TimeSpan countWaitting;

    /// <summary>
    /// Cached once in Awake from listLevel.Count. ListenerMethod loops over this count rather than
    /// the live list size.
    /// </summary>
    private int maxLevel;

    private void Awake()
    {
        instance = this;
        maxLevel = listLevel.Count;
        scrollRect.onValueChanged.AddListener(ListenerMethod);
    }

    /// <summary>
    /// Runs on every scroll change. The scroll value is ignored, and each item's visibility comes
    /// from projecting its world position through the main camera.
    /// </summary>
    public void ListenerMethod(Vector2 value)
    {
        for (int i = 0; i < maxLevel; i++)
        {
            Vector3 levelPosition = listLevel[i].gameObject.transform.position;
            levelPosition.z = Camera.main.transform.position.z;
            var pointOnScreen = Camera.main.WorldToViewportPoint(levelPosition);
            // Keeps items within 0.2 viewport heights above or below the visible area active, so
            // rows just off-screen are ready when scrolled in. For example, y = 1.1 stays active
            // while y = 1.3 or y = -0.25 is disabled.
            if (pointOnScreen.y < 1.2f && pointOnScreen.y > -0.2)
            {
                listLevel[i].gameObject.SetActive(true);
            }
            else
            {
                listLevel[i].gameObject.SetActive(false);
            }
        }
    }
    
    void Start()
    {
        // Tournament handler setup happens inside the config-read callback, so it may run after
        // Start has finished. The Config and rewards arguments are not used here.
        Singleton<RequestMananger>.Instance.ReadTournamentConfig.ReadConfig((Config,rewards)=>
        {
            string userId = string.Empty;
            // userId starts empty and is filled through the ref parameter.
            FiBPvPLeaderBoard.GetOrRandomUserId(ref userId);

            // Falls back to "NoName" when no user name has been saved.
            string displayName = PlayerPrefs.GetString("NameUser", "NoName");

            TSingleton<TournamentHandler>.Instance.Init(userId, GAMESTATE.user_id, displayName,
                (LeagueType) ItemManager.tournamentLeague);
        });

        // These static special-mode flags are cleared every time this screen starts, so
        // special-mode state set before reaching it is discarded.
        ItemManager.levelSpecial = 0;
        ItemManager.isSpecialMode = false;
        ItemManager.isSpecialSkin = false;

        CrossAdsManager.Instance.HideFloatAds();

        Singleton<SoundManager>.Instance.PlayMusic(GAMESTATE.MUSIC_MENU2, true);

        btnCampaign.onClick.AddListener(() => 
        {
            ClickCampaign();
        });
        
        btnEndless.onClick.AddListener(() => 
        {
            ClickEndless();
        });
        
        btnBoss.onClick.AddListener(() => 
        {
            ClickBoss();
        });
        
        btnTournament.onClick.AddListener(() => 
        {
            ClickTournament();
        });
        
        btnPlayEndless.onClick.AddListener(() => 
        {
            ClickPlayEndless();
        });
        
        btnHelpEndless.onClick.AddListener(() => 
        {
            ClickHelpEndless();
        });
        
        btnClaimQuest.onClick.AddListener(() =>
        {
            ClaimWeekyQuest();
        });
        
        
        // Only the campaign button sprite is set here. The three group objects keep whatever
        // active state the scene gives them until a tab handler runs.
        btnCampaign.GetComponent<Image>().sprite = sprSelect;
        if (txtDataWave != null)
        {
            txtDataWave.text = PlayerPrefs.GetInt("HighWave", 0).ToString();
        }
        
        if (txtTimeEndless != null)
        {
            // Best endless time in seconds, split into hours, minutes and seconds. For example,
            // 3725 gives hour 1, minute 2 and seconds 5, which is shown as "01:02:05".
            int time = Singleton<ItemManager>.Instance.GetBestTimeEndless();
            int hour = time / 3600;
            int minute = (time - hour * 3600) / 60;
            int seconds = time - hour * 3600 - minute * 60;
            // Minutes and seconds get a leading 0 only when below 10, but the hour is always
            // prefixed with a single 0 whatever its value.
            if (minute < 10)
            {
                if (seconds < 10)
                {
                    txtTimeEndless.text = string.Format("0{0}:0{1}:0{2}", hour, minute, seconds);
                }
                else
                {
                    txtTimeEndless.text = string.Format("0{0}:0{1}:{2}", hour, minute, seconds);
                }
            }
            else
            {
                if (seconds < 10)
                {
                    txtTimeEndless.text = string.Format("0{0}:{1}:0{2}", hour, minute, seconds);
                }
                else
                {
                    txtTimeEndless.text = string.Format("0{0}:{1}:{2}", hour, minute, seconds);
                }
            }
        }

        CheckLevelSpecial();
        
        // The weekly quest appears only from saved "Level" 4 upward. UpdateTime must run before
        // CheckQuestAvailable because the latter reads countWaitting.
        if (PlayerPrefs.GetInt("Level", 0) >= 4)
        {
            UpdateTime();
            CheckQuestAvailable();
        }
        else
        {
            questObject.SetActive(false);
        }

        // Only the first set flag in this order is acted on: go endless, go boss, back from boss,
        // then passed campaign. The first three flags are cleared after use, while isPassCampaign
        // is left as it is.
        if (DailyQuestManager.isGoEndless)
        {
            ClickEndless();
            DailyQuestManager.isGoEndless = false;
        }
        else if (DailyQuestManager.isGoBoss)
        {
            ClickBoss();
            DailyQuestManager.isGoBoss = false;
        } 
        else if (ItemManager.isBackBoss)
        {
            ClickBoss();
            ItemManager.isBackBoss = false;
        }
        else if (ItemManager.isPassCampaign)
        {
            StartCoroutine(WaitShowNextLv());
        }

        // The sync result arrives through OnCheckSyncCallback.
        TSingleton<SavedGameManager>.Instance.SyncOnReinstall(OnCheckSyncCallback);
        
    }

    private void OnEnable()
    {
        // Each subscription here is paired with an unsubscription in OnDisable, so the shared
        // handler does not call into this screen while it is disabled.
        TSingleton<TournamentHandler>.Instance.OnTournamentStateChange += OnTournamentStateChange;
        TSingleton<TournamentHandler>.Instance.onRewardTimeTickEvent += onTickOnReward;
        TSingleton<TournamentHandler>.Instance.onEndTimeTickEvent += onTickEndTour;
        TSingleton<TournamentHandler>.Instance.onStartTimeTickEvent += onTickStartTour;
    }

    private void OnDisable()
    {
        TSingleton<TournamentHandler>.Instance.OnTournamentStateChange -= OnTournamentStateChange;
        TSingleton<TournamentHandler>.Instance.onRewardTimeTickEvent -= onTickOnReward;
        TSingleton<TournamentHandler>.Instance.onEndTimeTickEvent -= onTickEndTour;
        TSingleton<TournamentHandler>.Instance.onStartTimeTickEvent -= onTickStartTour;
    }


    /// <summary>
    /// The three tick handlers set the phase label, copy the clock string and set tournament
    /// access. Only the "Next Tour" phase disables the button.
    /// </summary>
    public void onTickOnReward(string data)
    {
        TournamentState.text = "On Going";
        TournamentClock.text = data;
        btnTournament.interactable = true;
    }

    public void onTickEndTour(string data)
    {
        TournamentState.text = "On Rewarding";
        TournamentClock.text = data;
        btnTournament.interactable = true;
    }

    public void onTickStartTour(string data)
    {
        TournamentState.text = "Next Tour";
        TournamentClock.text = data;
        btnTournament.interactable = false;
    }


    /// <summary>
    /// Any state other than OnGoing, OnRewarding or Coming shows "Tour unavailable" with the button
    /// disabled. The info argument is not used.
    /// </summary>
    void OnTournamentStateChange(EventState state, UITourInfo info)
    {
        if (state == EventState.OnGoing)
        {
            TournamentState.text = "On Going";
            btnTournament.interactable = true;
        }
        else if (state == EventState.OnRewarding)
        {
            TournamentState.text = "On Rewarding";
            btnTournament.interactable = true;
        }
        else if (state == EventState.Coming)
        {
            TournamentState.text = "Next Tour";
            btnTournament.interactable = false;
        }
        else
        {
            TournamentState.text = "Tour unavailable";
            btnTournament.interactable = false;
        }
    }
    
    public void UpdateTime()
    {
        // When no "TimeWaittingQuest" timestamp exists, the default is now, so the wait is zero
        // and the quest counts as available.
        timeWaittingQuest = Singleton<ItemManager>.Instance.ReadTimestamp("TimeWaittingQuest", Singleton<TimeFromToGoogle>.Instance.Now());
        countWaitting = timeWaittingQuest - Singleton<TimeFromToGoogle>.Instance.Now();
        // While waiting, the reward panel is hidden and the static availability flag is cleared.
        if (countWaitting.TotalSeconds > 0)
        {
            rewardQuest.SetActive(false);
            ItemManager.isQuestAvaiable = false;
        }
        else
        {
            ItemManager.isQuestAvaiable = true;
        }
    }
    
    /// <summary>
    /// Hides one special-level entry for every 6 levels of progress, capped at 10. For example,
    /// Level 13 gives (13-1)/6 = 2 and hides entries 0 and 1. Level 0 gives -1/6 = 0 in integer
    /// division and hides none. Entries past hiddenCount are not re-enabled here, and
    /// listLevelSpecial must hold at least hiddenCount items.
    /// </summary>
    private void CheckLevelSpecial()
    {
        int hiddenCount = (PlayerPrefs.GetInt("Level", 0) - 1) / 6;
        if (hiddenCount > 10)
        {
            hiddenCount = 10;
        }
        if (hiddenCount != 0)
        {
            for (int i = 0; i < hiddenCount; i++)
            {
                listLevelSpecial[i].SetActive(false);
            }
        }
    }
    
    /// <summary>
    /// Refreshes the quest icon for the current week and compares progress with the current quest's
    /// target. Week and quest numbers are 1-based, hence the -1 when indexing.
    /// </summary>
    public void CheckQuestAvailable()
    {
        Singleton<ItemManager>.Instance.UpdateTimeWeekyQuest();
        iconQuest.sprite =
            listSprQuest[Singleton<ItemManager>.Instance.GetCurrentWeek() - 1];
        iconQuest.SetNativeSize();
        // Below target the text shows "progress/target", for example "3/10". At or above target it
        // shows "target/target" and reveals the reward panel.
        if (Singleton<ItemManager>.Instance.GetItemWeekyQuest() <
            WeekyQuestManager.instance
                .listWeekyQuest[Singleton<ItemManager>.Instance.GetCurrentWeekyQuest() - 1].target)
        {
            txtQuest.text = Singleton<ItemManager>.Instance.GetItemWeekyQuest().ToString()
                            + "/" + WeekyQuestManager.instance
                                .listWeekyQuest[Singleton<ItemManager>.Instance.GetCurrentWeekyQuest() - 1]
                                .target.ToString();
            rewardQuest.SetActive(false);
        }
        else
        {
            txtQuest.text =
                WeekyQuestManager.instance.listWeekyQuest[Singleton<ItemManager>.Instance.GetCurrentWeekyQuest() - 1]
                    .target.ToString() + "/" +
                WeekyQuestManager.instance.listWeekyQuest[Singleton<ItemManager>.Instance.GetCurrentWeekyQuest() - 1]
                    .target.ToString();
            rewardQuest.SetActive(true);
            txtRewardTicket.text = WeekyQuestManager.instance
                .listWeekyQuest[Singleton<ItemManager>.Instance.GetCurrentWeekyQuest() - 1].reward1.ToString();
            txtRewardCoin.text = WeekyQuestManager.instance
                .listWeekyQuest[Singleton<ItemManager>.Instance.GetCurrentWeekyQuest() - 1].reward2.ToString();
            // Quests 11 and 12 show the crystal sprite next to the second reward, and every other
            // quest shows the coin sprite.
            if (Singleton<ItemManager>.Instance.GetCurrentWeekyQuest() == 11 ||
                Singleton<ItemManager>.Instance.GetCurrentWeekyQuest() == 12)
            {
                imgCoin.sprite = sprCrystal;
            }
            else
            {
                imgCoin.sprite = sprCoin;
            }

            imgCoin.SetNativeSize();
        }
        // The whole quest panel is hidden only while on quest 1 with a wait still running, which
        // depends on countWaitting set by UpdateTime.
        if (Singleton<ItemManager>.Instance.GetCurrentWeekyQuest() == 1 && countWaitting.TotalSeconds > 0)
        {
            questObject.SetActive(false);
        }
        else
        {
            questObject.SetActive(true);
        }
        
    }

    /// <summary>
    /// Runs each frame while the quest panel is visible and saved "Level" is at least 4. When the
    /// shared quest countdown has expired it refreshes the quest, and otherwise it recomputes the
    /// countdown from timeRemainQuest. It then updates the waiting clock.
    /// </summary>
    private void Update()
    {
        if (PlayerPrefs.GetInt("Level", 0) >= 4 && questObject.activeInHierarchy)
        {
            if (ItemManager.countDownWeekyQuest.TotalSeconds <= 0)
            {
                Singleton<ItemManager>.Instance.UpdateTimeWeekyQuest();
                CheckQuestAvailable();
                isCountTime = false;
            }
            else
            {
                ItemManager.countDownWeekyQuest =
                    ItemManager.timeRemainQuest - Singleton<TimeFromToGoogle>.Instance.Now();
            }

            if (countWaitting.TotalSeconds <= 0)
            {
                // Comparing first avoids reassigning the text every frame once it has been
                // cleared.
                if (txtTimeQuest.text != string.Empty)
                {
                    txtTimeQuest.text = string.Empty;
                }
            }
            else
            {
                countWaitting = timeWaittingQuest - Singleton<TimeFromToGoogle>.Instance.Now();
                // TimeSpan.Hours drops whole days, so a wait of 1 day and 2 hours displays as
                // "02:00:00".
                txtTimeQuest.text = $"{countWaitting.Hours:D2}:{countWaitting.Minutes:D2}:{countWaitting.Seconds:D2}";
            }
        }
    }

    /// <summary>
    /// Waits half a second, then opens the level stored in saved "Level" (default 1). Level n maps
    /// to listLevel[n - 1], so Level 1 opens listLevel[0].
    /// </summary>
    IEnumerator WaitShowNextLv()
    {
        yield return new WaitForSeconds(0.5f);
        int levelRequire = PlayerPrefs.GetInt("Level", 1);
        listLevel[levelRequire - 1].ClickLevel();
    }

    /// <summary>
    /// Nothing happens on an unsuccessful sync, and the callback is not invoked then. On success
    /// the saved-game popup is shown.
    /// </summary>
    public void OnCheckSyncCallback(SyncData data, bool success, Action<bool> callback)
    {
        if (success)
        {
            SingletonPopup<SavedGamePopup>.Instance.Show();
            SingletonPopup<SavedGamePopup>.Instance.SetData(data, (restore) =>
            {
                // Restoring reports true, reloads item and achievement data, then shows a dialog
                // whose confirm action quits. A separate 5-second coroutine quits the app even if
                // the dialog is never answered. Declining reports false.
                if (restore)
                {
                    if(callback!=null)
                        callback(true);

                    Singleton<ItemManager>.Instance.UpdateData();
                    Singleton<AchivermentManager>.Instance.LoadData();
                    var content = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_restart_game_update);
                    SingletonPopup<DialogConfirm>.Instance.Show(content, null, () =>
                    {
                        SwipPrefShip swipPrefShip = new SwipPrefShip();
                        swipPrefShip.CheckSwipShip();
                        Application.Quit();
                    });

                    StartCoroutine(Util.IDelayForSecond(5, () =>
                        {
                            Application.Quit();
                        }
                    ));
                
                }
                else
                {
                    if(callback!=null)
                        callback(false);
                }
            });
        }
    }

    #region Button Clicked
    /// <summary>
    /// Checks run in order, and each one returns early with its own message: saved "Level" below 11
    /// asks for 10 campaign levels to be passed, then no network, then no login, which opens the
    /// login popup. Only when all pass does it compute the CP range, sync internet time and load
    /// the "Tournament" scene.
    /// </summary>
    private void ClickTournament()
    {
        // Cleared before the checks, so it is false even when one of them returns early.
        ItemManager.isLoginFBInvite = false;
        if (PlayerPrefs.GetInt("Level", 1) < 11)
        {
            SingletonPopup<DialogConfirm>.Instance.Show(
                LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_pass_x_lv_campaign_first, 10), null);
            return;
        }

        if (!ButtonController.IsNetworkAvailable)
        {
            SingletonPopup<DialogConfirm>.Instance.Show(
                LocalizationManager.Instance.GetLocalizedValue("msg_check_internet"));
            return;
        }

        if (!SingletonGame<FBManager>.Instance.isLogin)
        {
            SingletonPopup<PopupLoginFB>.Instance.Show();
            return;
        }

        ItemManager.activeTourCP = RoomManager.CalcCPRange();
        AsynDateTime.Instance.AsynInternetTime();

        Singleton<WaitScene>.Instance.LoadScene("Tournament");
    }

    /// <summary>
    /// Each tab handler activates exactly one group and gives its button sprSelect while the other
    /// two buttons get sprUnselect. ClickEndless and ClickBoss also reset shipRecommend to 0.
    /// </summary>
    private void ClickCampaign()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        groupBoss.SetActive(false);
        groupCampaign.SetActive(true);
        groupEndless.SetActive(false);

        btnCampaign.GetComponent<Image>().sprite = sprSelect;
        btnEndless.GetComponent<Image>().sprite = sprUnselect;
        btnBoss.GetComponent<Image>().sprite = sprUnselect;
    }
    
    private void ClickEndless()
    {
        ItemManager.shipRecommend = 0;
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        groupBoss.SetActive(false);
        groupCampaign.SetActive(false);
        groupEndless.SetActive(true);

        btnCampaign.GetComponent<Image>().sprite = sprUnselect;
        btnEndless.GetComponent<Image>().sprite = sprSelect;
        btnBoss.GetComponent<Image>().sprite = sprUnselect;
    }
    
    private void ClickBoss()
    {
        ItemManager.shipRecommend = 0;
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        groupBoss.SetActive(true);
        groupCampaign.SetActive(false);
        groupEndless.SetActive(false);

        btnCampaign.GetComponent<Image>().sprite = sprUnselect;
        btnEndless.GetComponent<Image>().sprite = sprUnselect;
        btnBoss.GetComponent<Image>().sprite = sprSelect;
    }
    
    private void ClickPlayEndless()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        SingletonPopup<UICustomItem>.Instance.Show(true);
    }
    
    private void ClickHelpEndless()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        string url = GAMESTATE.Url[80];
        // Nothing is opened when the configured URL entry is empty.
        if (url == String.Empty)
        {
            return;
        }
        Application.OpenURL(url);
    }
    
    public void ClickLogin()
    {
        SingletonGame<FBManager>.Instance.OnLoginClick();
    }
    
    /// <summary>
    /// Grants the claimed quest's ticket reward and its gold or crystal reward, then shows the
    /// reward popup and resets quest progress. It then advances to the next quest, writes the wait
    /// or cooldown timestamps, and finally re-reads them through UpdateTime and
    /// CheckQuestAvailable.
    /// </summary>
    private void ClaimWeekyQuest()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        rewardQuest.SetActive(false);
        // Captured before SetCurrentWeekyQuest advances the quest, so every reward lookup below
        // uses the quest just claimed.
        int currentQuest = Singleton<ItemManager>.Instance.GetCurrentWeekyQuest();
        Singleton<ItemManager>.Instance.SetTicketMiniship(WeekyQuestManager.instance.listWeekyQuest[currentQuest - 1].reward1);
        DailyQuestManager.UpdateData(1, TypeDailyQuest.CAMPAIN, 5);
        // Quests 11 and 12 pay reward2 as crystals, and all others pay it as gold. The popup's
        // second item id is switched to match.
        if (currentQuest != 11 && currentQuest != 12)
        {
            Singleton<GoldInapp>.Instance.UpdateGold(
                WeekyQuestManager.instance.listWeekyQuest[currentQuest - 1].reward2,
                CollectGold.WeekyQuest);
            int[] itemReward = new[] {34, 1};
            int[] numberItem = new[]
            {
                WeekyQuestManager.instance.listWeekyQuest[currentQuest - 1].reward1,
                WeekyQuestManager.instance.listWeekyQuest[currentQuest - 1].reward2
            };
            UIRewardAll.instance.ShowItem(itemReward, numberItem);
        }
        else
        {
            Singleton<GoldInapp>.Instance.UpdateCrystal(
                WeekyQuestManager.instance.listWeekyQuest[currentQuest - 1].reward2,
                CollectCrystal.WeekyQuest);
            int[] itemReward = new[] {34, 2};
            int[] numberItem = new[]
            {
                WeekyQuestManager.instance.listWeekyQuest[currentQuest - 1].reward1,
                WeekyQuestManager.instance.listWeekyQuest[currentQuest - 1].reward2
            };
            UIRewardAll.instance.ShowItem(itemReward, numberItem);
        }

        DateTime timestamp;
        // Existing cooldown deadline, defaulting to now when absent, which makes timeWeekyQuest
        // zero or negative.
        timestamp = Singleton<ItemManager>.Instance.ReadTimestamp("CountDownWeekyQuest", Singleton<TimeFromToGoogle>.Instance.Now().AddSeconds(0));
        TimeSpan timeWeekyQuest = timestamp - Singleton<TimeFromToGoogle>.Instance.Now();
        
        Singleton<ItemManager>.Instance.SetItemWeekyQuest(0);
        Singleton<AnalysticManager>.Instance.CollectTicket( WeekyQuestManager.instance.listWeekyQuest[currentQuest - 1].reward1,
            CollectTicket.Quest.ToString());
        
        // Still the claimed quest here, because SetCurrentWeekyQuest runs inside these branches.
        // Quest 12 passes true and every other quest passes false.
        if (Singleton<ItemManager>.Instance.GetCurrentWeekyQuest() == 12)
        {
            Singleton<ItemManager>.Instance.SetCurrentWeekyQuest(true);
            // With "Vip" at 12 or more, the timestamps are set to now, so no wait follows the
            // claim.
            if (PlayerPrefs.GetInt("Vip", 0) >= 12)
            {
                Singleton<ItemManager>.Instance.WriteTimestamp("TimeWeekyQuest", Singleton<TimeFromToGoogle>.Instance.Now());
                Singleton<ItemManager>.Instance.WriteTimestamp("TimeWaittingQuest", Singleton<TimeFromToGoogle>.Instance.Now());
            }
            else
            {
                // Below that Vip level, the wait after quest 12 lasts until
                // ItemManager.timeRemainQuest.
                timestamp = ItemManager.timeRemainQuest;
                Singleton<ItemManager>.Instance.WriteTimestamp("TimeWaittingQuest", timestamp);
            }
        }
        else
        {
            Singleton<ItemManager>.Instance.SetCurrentWeekyQuest(false);
            if (PlayerPrefs.GetInt("Vip", 0) >= 12)
            {
                timestamp = Singleton<TimeFromToGoogle>.Instance.Now().AddSeconds(0);
                Singleton<ItemManager>.Instance.WriteTimestamp("CountDownWeekyQuest", timestamp);
            } else if (timeWeekyQuest.TotalSeconds <= 0)
            {
                // No cooldown was left, so a new one of timeCooldownQuest[current week] seconds
                // starts from now.
                timestamp = Singleton<TimeFromToGoogle>.Instance.Now().AddSeconds(ItemManager.timeCooldownQuest[
                    Singleton<ItemManager>.Instance.GetCurrentWeek()]);
                Singleton<ItemManager>.Instance.WriteTimestamp("CountDownWeekyQuest", timestamp);
            }
            else
            {
                // A cooldown is still running, so its remaining time becomes the wait deadline
                // instead. For example, 300 seconds left gives TimeWaittingQuest = now + 300.
                timestamp =  Singleton<TimeFromToGoogle>.Instance.Now().AddSeconds(timeWeekyQuest.TotalSeconds);
                Singleton<ItemManager>.Instance.WriteTimestamp("TimeWaittingQuest", timestamp);
            }
        }

        isCountTime = true;
        // Recomputes countWaitting from the timestamp just written before the quest panel is
        // refreshed.
        UpdateTime();
        CheckQuestAvailable();
    }

    #endregion
}
