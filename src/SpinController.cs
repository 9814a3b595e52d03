/*
 * Runs a lucky-wheel popup with a second chest tab. Spins are a counter kept in PlayerPrefs under
 * "NumSpin". Gold, a timed free spin and a rewarded video each add one spin and then call
 * ClickSpin at once, which spends it, draws a slot and tweens the wheel. EndRotate, the tween's
 * completion callback, grants that slot's reward. HomeController.isSpinning is set from ClickSpin
 * until EndRotate, and the chest tab, close and purchase handlers return early while it is set.
 * Update polls every frame to light the notice badges and to run the free-spin countdown, which
 * resets the free and video flags when it ends.
 */
using TordeFen;
using DG.Tweening;
using Localization;
using UnityEngine;
using UnityEngine.UI;

public class SpinController : SingletonPopup<SpinController> {
    public GameObject panelSpin;
    public GameObject panelChest;
    public Button btnTabSpin;
    public Button btnTabChest;
    public Sprite sprTabEnable;
    public Sprite sprTabDisable;
    public GameObject aboutSpin;
    public Transform spinTrans;
    public Transform bgSpin;
    public Button btnClose;
    public Button btnSpin;
    public Text txtNumSpin;
    public Button btnGoldSpin;
    public Button btnFreeSpin;
    public Button btnVideoAds;
    public Sprite sprDisableFree;
    public Sprite sprEnableFree;
    public Sprite sprDisableVideo;
    public Sprite sprEnableVideo;
    public Text coutDownFree;
    public Text txtFree;
    public Animator animIconSpin;

    public GameObject btnAbout;

    /// <summary>
    /// Written by ClickSpin and read by EndRotate; starts at 1.
    /// </summary>
    private int slot = 1;
    /// <summary>
    /// Mirrors the "NumSpin" preference; every change below writes the preference and refreshes
    /// txtNumSpin together.
    /// </summary>
    public int numSpin = 0; //default: 0
    private bool checkAds;//default: false
    bool isRunTime = false;
    public GameObject noticeSpin;
    public GameObject noticeChest;

    /// <summary>
    /// Paired with OnDestroy, which turns the home flag and the avatar back on.
    /// </summary>
    void Start() {
        ItemManager.isHome = false;
        Singleton<HomeController>.Instance.CheckShowAvatar(false);
        btnAbout.gameObject.SetActive(false);

        btnTabSpin.onClick.AddListener(ClickTabSpin);
        btnTabChest.onClick.AddListener(ClickTabChest);

        // A missing key gives 0 spins.
        numSpin = PlayerPrefs.GetInt("NumSpin", 0);
        txtNumSpin.text = "x" + numSpin;

        btnVideoAds.onClick.AddListener(() => {
            ClickVideoAds();
        });
        btnFreeSpin.onClick.AddListener(() => {
            ClickFree();
        });
        btnGoldSpin.onClick.AddListener(() => {
            ClickGold();
        });
        btnClose.onClick.AddListener(() => {
            ClickClose();
        });
        btnSpin.onClick.AddListener(() => {
            ClickSpin();
        });

        // The label must match the price charged in ClickGold: 2000 gold when vip is above 4,
        // otherwise 2500.
        if (ItemManager.vip > 4) {
            btnGoldSpin.transform.GetComponentInChildren<Text>().text = "2000";
        } else {
            btnGoldSpin.transform.GetComponentInChildren<Text>().text = "2500";
        }

        // Preloads a rewarded video from whichever provider is configured; any other provider
        // value loads nothing.
        if (ItemManager.typeAds == ItemManager.TypeAds.IRONSOURCE) {
            Singleton<IronSourceManager>.Instance.LoadVideoAds();
        } else if (ItemManager.typeAds == ItemManager.TypeAds.ADMOB) {
            Singleton<AdmobManager>.Instance.RequestRewardBasedVideo();
        }

        spinTrans.localScale = Vector3.one;

        // Pulses between full size and 0.7 over one second each way, as a yoyo repeated 1000
        // times; z goes to 0.
        spinTrans.DOScale(new Vector3(0.7f, 0.7f, 0), 1f).SetLoops(1000, LoopType.Yoyo).SetEase(Ease.InOutCubic);

        txtFree.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.btn_free);

        // ClaimVideoNew 0 means the video spin of the current cycle is still available.
        // FreeSpinDone sets it to 1, and the end of the countdown in Update sets it back to 0.
        if (PlayerPrefs.GetInt("ClaimVideoNew", 0) == 0) {
            btnVideoAds.GetComponent<Image>().sprite = sprEnableVideo;
        } else {
            btnVideoAds.GetComponent<Image>().sprite = sprDisableVideo;
        }

        // CheckFreeNew defaults to 1 here, so with no saved value the free button starts enabled
        // with its countdown hidden. ClickFree stores 0 while the cooldown runs.
        if (PlayerPrefs.GetInt("CheckFreeNew", 1) == 1) {
            btnFreeSpin.GetComponent<Image>().sprite = sprEnableFree;
            coutDownFree.gameObject.SetActive(false);
        } else {
            btnFreeSpin.GetComponent<Image>().sprite = sprDisableFree;
            coutDownFree.gameObject.SetActive(true);
        }

        // Opens the chest tab once when requested elsewhere, then clears the request so later
        // openings start on the spin tab.
        if (DailyQuestManager.isGoChest) {
            ClickTabChest();
            DailyQuestManager.isGoChest = false;
        }
    }

    void OnDestroy() {
        ItemManager.isHome = true;
        Singleton<HomeController>.Instance.CheckShowAvatar(true);
    }

    /// <summary>
    /// There is no isSpinning check, so switching back to the spin tab works even mid-spin.
    /// </summary>
    void ClickTabSpin() {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        btnTabSpin.GetComponent<Image>().sprite = sprTabEnable;
        btnTabChest.GetComponent<Image>().sprite = sprTabDisable;
        panelSpin.SetActive(true);
        panelChest.SetActive(false);
    }

    /// <summary>
    /// Returns while the wheel turns, so the spin panel stays in view until EndRotate clears
    /// isSpinning.
    /// </summary>
    void ClickTabChest() {
        if (Singleton<HomeController>.Instance.isSpinning) {
            return;
        }
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        btnTabSpin.GetComponent<Image>().sprite = sprTabDisable;
        btnTabChest.GetComponent<Image>().sprite = sprTabEnable;
        panelSpin.SetActive(false);
        panelChest.SetActive(true);
    }

    public void Show() {
        base.Show();
    }

    /// <summary>
    /// Remaining time per chest type, recomputed each frame in Update from the stored end times.
    /// </summary>
    private System.TimeSpan countDownNormal;
    private System.TimeSpan countDownEpic;

    private System.DateTime normalChestEnd;
    private System.DateTime epicChestEnd;

    void Update() {
        // A missing key gives the current time as the end, so the remaining span is about zero and
        // that chest counts as ready.
        normalChestEnd = ReadTimestamp("CountDownNormalChest", Singleton<TimeFromToGoogle>.Instance.Now().AddSeconds(0));
        countDownNormal = normalChestEnd - Singleton<TimeFromToGoogle>.Instance.Now();

        epicChestEnd = ReadTimestamp("CountDownEpicChest", Singleton<TimeFromToGoogle>.Instance.Now().AddSeconds(0));
        countDownEpic = epicChestEnd - Singleton<TimeFromToGoogle>.Instance.Now();

        // Since && binds tighter than ||, the badge shows when either chest type is off cooldown
        // and the player holds at least one chest of that type.
        if (countDownNormal.TotalSeconds <= 0 && Singleton<ItemManager>.Instance.GetNormalChest() > 0
            || countDownEpic.TotalSeconds <= 0 && Singleton<ItemManager>.Instance.GetEpicChest() > 0) {
            noticeChest.SetActive(true);
        } else {
            noticeChest.SetActive(false);
        }
        // The spin badge shows whenever secFreeSpin is zero or below, which is when ClickFree
        // accepts a free spin.
        if (Singleton<ItemManager>.Instance.secFreeSpin > 0) {
            noticeSpin.SetActive(false);
        } else {
            noticeSpin.SetActive(true);
        }

        // IsCountSpin is 1 only between ClickFree starting a cooldown and the reset below, so the
        // label and the reset run only while a free-spin cooldown is tracked.
        if (PlayerPrefs.GetInt("IsCountSpin", 0) == 1) {
            if (Singleton<ItemManager>.Instance.secFreeSpin > 0) {
                // Formats secFreeSpin as minutes:seconds, padding each part to two digits; minutes
                // are not capped at 59. For example 545 gives 9 and 5, so "09:05"; 3600 gives
                // "60:00".
                if (Singleton<ItemManager>.Instance.secFreeSpin / 60 >= 10) {
                    if (Singleton<ItemManager>.Instance.secFreeSpin % 60 >= 10) {
                        coutDownFree.text = Singleton<ItemManager>.Instance.secFreeSpin / 60 + ":" + Singleton<ItemManager>.Instance.secFreeSpin % 60;
                    } else {
                        coutDownFree.text = Singleton<ItemManager>.Instance.secFreeSpin / 60 + ":0" + Singleton<ItemManager>.Instance.secFreeSpin % 60;
                    }
                } else {
                    if (Singleton<ItemManager>.Instance.secFreeSpin % 60 >= 10) {
                        coutDownFree.text = "0" + Singleton<ItemManager>.Instance.secFreeSpin / 60 + ":" + Singleton<ItemManager>.Instance.secFreeSpin % 60;
                    } else {
                        coutDownFree.text = "0" + Singleton<ItemManager>.Instance.secFreeSpin / 60 + ":0" + Singleton<ItemManager>.Instance.secFreeSpin % 60;
                    }
                }
                // Read here with default 0, so with no saved value the button shows as disabled
                // while counting.
                if (PlayerPrefs.GetInt("CheckFreeNew", 0) == 0) {
                    btnFreeSpin.GetComponent<Image>().sprite = sprDisableFree;
                } else {
                    btnFreeSpin.GetComponent<Image>().sprite = sprEnableFree;
                }
            } else {
                // Once secFreeSpin is no longer positive, the free spin and the video spin both
                // become available again. IsCountSpin is cleared, so this reset runs once per
                // cooldown.
                coutDownFree.gameObject.SetActive(false);
                PlayerPrefs.SetInt("CheckFreeNew", 1);
                btnFreeSpin.GetComponent<Image>().sprite = sprEnableFree;

                PlayerPrefs.SetInt("ClaimVideoNew", 0);
                btnVideoAds.GetComponent<Image>().sprite = sprEnableVideo;
                PlayerPrefs.SetInt("IsCountSpin", 0);
            }
        }
    }

    /// <summary>
    /// Buys one spin and spends it at once through ClickSpin; the price matches the label set in
    /// Start.
    /// </summary>
    void ClickGold() {
        if (Singleton<HomeController>.Instance.isSpinning) {
            return;
        }
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        int costGold = 2500;
        if (ItemManager.vip > 4) {
            costGold = 2000;
        }
        if (Singleton<GoldInapp>.Instance.CheckGold(costGold)) {
            Singleton<GoldInapp>.Instance.UpdateGold(-costGold, SpendGold.Spin);
            numSpin += 1;
            PlayerPrefs.SetInt("NumSpin", numSpin);
            txtNumSpin.text = "x" + numSpin;
            ShowAnimIconSpin();
            ClickSpin();
        } else {
            // With too little gold a confirm dialog opens, and its callback opens DialogInapp with
            // argument 0.
            DialogConfirm.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_not_enough_gold), () => {
                DialogInapp.Instance.Show(0);
            });
        }
    }

    void ShowAnimIconSpin() {
        animIconSpin.SetTrigger("StartScale");
    }

    /// <summary>
    /// Acts only while ClaimVideoNew is 0, so at most one video spin per free-spin cycle. The spin
    /// itself is granted in FreeSpinDone, which is handed to the ad manager before the video is
    /// shown. Unlike the other handlers, no click sound plays here.
    /// </summary>
    void ClickVideoAds() {
        if (Singleton<HomeController>.Instance.isSpinning) {
            return;
        }
        if (PlayerPrefs.GetInt("ClaimVideoNew", 0) == 0) {
            Singleton<ItemManager>.Instance.SetCountClickVideoReward();
            if (ItemManager.typeAds == ItemManager.TypeAds.IRONSOURCE) {
                // Calling FreeSpinDone here only creates the enumerator; its body does not run
                // until the ad manager iterates it.
                Singleton<IronSourceManager>.Instance.AddAction(FreeSpinDone());
                Singleton<IronSourceManager>.Instance.ShowVideoAds();
            } else if (ItemManager.typeAds == ItemManager.TypeAds.ADMOB) {
                Singleton<AdmobManager>.Instance.AddAction(FreeSpinDone());
                Singleton<AdmobManager>.Instance.ShowVideo();
            }
        }
    }

    /// <summary>
    /// Acts only when secFreeSpin is zero or below; otherwise the click just plays its sound.
    /// </summary>
    void ClickFree() {
        if (Singleton<HomeController>.Instance.isSpinning) {
            return;
        }
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        if (Singleton<ItemManager>.Instance.secFreeSpin <= 0) {
            // The cooldown is 1800 seconds when vip is above 1, otherwise 3600. Setting
            // IsCountSpin and CheckFreeNew 0 hands the countdown over to Update.
            if (ItemManager.vip > 1) {
                Singleton<ItemManager>.Instance.secFreeSpin = 1800;
            } else {
                Singleton<ItemManager>.Instance.secFreeSpin = 3600;
            }
            PlayerPrefs.SetInt("IsCountSpin", 1);
            numSpin += 1;
            PlayerPrefs.SetInt("NumSpin", numSpin);
            txtNumSpin.text = "x" + numSpin;

            ShowAnimIconSpin();

            PlayerPrefs.SetInt("CheckFreeNew", 0);
            coutDownFree.gameObject.SetActive(true);
            ClickSpin(); //Free

        }
    }

    /// <summary>
    /// Closing is refused while spinning, so Hide is never reached before EndRotate has run.
    /// </summary>
    void ClickClose() {
        if (Singleton<HomeController>.Instance.isSpinning) {
            return;
        }
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        Hide();
    }

    /// <summary>
    /// Yields once before granting. It then marks this cycle's video spin as claimed and spends the
    /// granted spin through ClickSpin, as ClickGold and ClickFree do.
    /// </summary>
    System.Collections.IEnumerator FreeSpinDone() {
        yield return new WaitForSeconds(0f);
        Singleton<AnalysticManager>.Instance.VideoWatching("FreeSpin");
        btnVideoAds.GetComponent<Image>().sprite = sprDisableVideo;
        PlayerPrefs.SetInt("ClaimVideoNew", 1);
        numSpin += 1;
        PlayerPrefs.SetInt("NumSpin", numSpin);
        txtNumSpin.text = "x" + numSpin;
        ShowAnimIconSpin();
        ClickSpin(); //VideoAds
    }



    /// <summary>
    /// Public, and also bound to btnSpin. With no spin held it shows the out-of-turn dialog and
    /// stops. The achievement counter is bumped before the spin is spent. btnSpin stays hidden
    /// until EndRotate, so the button cannot start a second tween mid-spin.
    /// </summary>
    public void ClickSpin() {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        if (numSpin < 1) {
            DialogConfirm.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_out_of_turn), null);
            return;
        }
        AchivermentManager.timesRollLuckySpin++;
        Singleton<AchivermentManager>.Instance.UpdateData();

        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_SPIN, false);
        numSpin -= 1;
        PlayerPrefs.SetInt("NumSpin", numSpin);
        txtNumSpin.text = "x" + numSpin;
        btnSpin.gameObject.SetActive(false);
        // The wheel draws an integer in [0, 322) and maps it to one of 14 slots by cumulative
        // thresholds; each slot's chance is its band width over 322. Slot 8 covers 105..164, so 60
        // of 322 (about 18.6%), while slot 3 covers 25..30, only 6 of 322. Adding or resizing a
        // slot means moving every later threshold and the upper bound together, or some draws
        // would fall through and keep the previous slot.
        int draw = UnityEngine.Random.Range(0, 0 + 322);
        // Example: a draw of 150 fails every test up to draw < 105 and passes draw < 165, giving
        // slot 8.
        if (draw < 10) {
            slot = 1;
        } else if (draw < 25) {
            slot = 2;
        } else if (draw < 31) {
            slot = 3;
        } else if (draw < 43) {
            slot = 4;
        } else if (draw < 55) {
            slot = 5;
        } else if (draw < 75) {
            slot = 6;
        } else if (draw < 105) {
            slot = 7;
        } else if (draw < 165) {
            slot = 8;
        } else if (draw < 185) {
            slot = 9;
        } else if (draw < 245) {
            slot = 10;
        } else if (draw < 260) {
            slot = 11;
        } else if (draw < 290) {
            slot = 12;
        } else if (draw < 302) {
            slot = 13;
        } else if (draw < 322) {
            slot = 14;
        }
        int turns = UnityEngine.Random.Range(4, 6);
        // Each slot spans 25.714 degrees (360 / 14), so slot n lands at (n - 1) * 25.714 plus 4 or
        // 5 full backward turns. For example, slot 3 with turns 4 adds 51.43 - 1440 = -1388.57
        // degrees. The rotation is additive, so bgSpin starts each spin from slot 1.
        bgSpin.localRotation = Quaternion.identity;
        bgSpin.DORotate(new Vector3(0, 0, (slot - 1) * 25.714f - 360 * turns), 5, RotateMode.LocalAxisAdd).SetEase(Ease.OutQuart).OnComplete(EndRotate);
        // Set after the tween is started; EndRotate clears it when the tween completes.
        Singleton<HomeController>.Instance.isSpinning = true;
    }
    /// <summary>
    /// Runs when the wheel tween completes. The reward is chosen by the slot picked in
    /// ClickSpin, so nothing may change slot between the two.
    /// </summary>
    public void EndRotate() {
        // The spin lock is released before the reward is applied, so the handlers that check
        // isSpinning work again while the reward popup shows.
        DailyQuestManager.UpdateData(1, TypeDailyQuest.OTHER, 23);
        Singleton<HomeController>.Instance.isSpinning = false;
        Singleton<AnalysticManager>.Instance.Spin(slot);
        Singleton<SoundManager>.Instance.StopSoundUI();
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_DAILYTASK_SUCCESS, false);
        string msg = LocalizationManager.Instance.GetLocalizedValue("msg_") + " x1";
        // Four slots give gold (3: 10000, 6: 3000, 10: 1000, 13: 5000). Five slots add one to a
        // NumSpaceship counter in PlayerPrefs. The other five add one to a static ItemManager
        // count and call its matching update. Each item reward is shown through UIRewardAll as a
        // one-element type array with a count of 1.
        switch (slot) {
            case 1:
                PlayerPrefs.SetInt("NumSpaceship8", PlayerPrefs.GetInt("NumSpaceship8", 0) + 1);
                int[] typeItem1 = { 14 };
                int[] numItem1 = { 1 };
                UIRewardAll.instance.ShowItem(typeItem1, numItem1, false);
                break;
            case 2:
                ItemManager.numBoom += 1;
                Singleton<ItemManager>.Instance.UpdateNumBoom(false);
                int[] typeItem2 = { 7 };
                int[] numItem2 = { 1 };
                UIRewardAll.instance.ShowItem(typeItem2, numItem2, false);
                break;
            case 3:
                Singleton<GoldInapp>.Instance.UpdateGold(10000, CollectGold.Spin);
                msg = LocalizationManager.Instance.GetLocalizedValue("msg_") + " 10000";
                UIRewardAll.instance.ShowGold(10000, false);
                break;
            case 4:
                ItemManager.numLife += 1;
                Singleton<ItemManager>.Instance.UpdateNumLife(false);
                int[] typeItem4 = { 6 };
                int[] numItem4 = { 1 };
                UIRewardAll.instance.ShowItem(typeItem4, numItem4, false);
                break;
            case 5:
                PlayerPrefs.SetInt("NumSpaceship7", PlayerPrefs.GetInt("NumSpaceship7", 0) + 1);
                int[] typeItem5 = { 13 };
                int[] numItem5 = { 1 };
                UIRewardAll.instance.ShowItem(typeItem5, numItem5, false);
                break;
            case 6:
                Singleton<GoldInapp>.Instance.UpdateGold(3000, CollectGold.Spin);
                msg = LocalizationManager.Instance.GetLocalizedValue("msg_") + " 3000";
                UIRewardAll.instance.ShowGold(3000, false);
                break;
            case 7:
                PlayerPrefs.SetInt("NumSpaceship4", PlayerPrefs.GetInt("NumSpaceship4", 0) + 1);
                int[] typeItem7 = { 10 };
                int[] numItem7 = { 1 };
                UIRewardAll.instance.ShowItem(typeItem7, numItem7, false);
                break;
            case 8:
                ItemManager.numPower += 1;
                Singleton<ItemManager>.Instance.UpdateNumPower(false);
                int[] typeItem8 = { 3 };
                int[] numItem8 = { 1 };
                UIRewardAll.instance.ShowItem(typeItem8, numItem8, false);
                break;
            case 9:
                PlayerPrefs.SetInt("NumSpaceship5", PlayerPrefs.GetInt("NumSpaceship5", 0) + 1);
                int[] typeItem9 = { 11 };
                int[] numItem9 = { 1 };
                UIRewardAll.instance.ShowItem(typeItem9, numItem9, false);

                break;
            case 10:
                Singleton<GoldInapp>.Instance.UpdateGold(1000, CollectGold.Spin);
                msg = LocalizationManager.Instance.GetLocalizedValue("msg_") + " 1000";
                UIRewardAll.instance.ShowGold(1000, false);
                break;
            case 11:
                PlayerPrefs.SetInt("NumSpaceship6", PlayerPrefs.GetInt("NumSpaceship6", 0) + 1);
                int[] typeItem11 = { 12 };
                int[] numItem11 = { 1 };
                UIRewardAll.instance.ShowItem(typeItem11, numItem11, false);
                break;
            case 12:
                ItemManager.numSuper += 1;
                Singleton<ItemManager>.Instance.UpdateNumSuper(false);
                int[] typeItem12 = { 4 };
                int[] numItem12 = { 1 };
                UIRewardAll.instance.ShowItem(typeItem12, numItem12, false);
                break;
            case 13:
                Singleton<GoldInapp>.Instance.UpdateGold(5000, CollectGold.Spin);
                msg = LocalizationManager.Instance.GetLocalizedValue("msg_") + " 5000";
                UIRewardAll.instance.ShowGold(5000, false);
                break;
            case 14:
                ItemManager.numShield += 1;
                Singleton<ItemManager>.Instance.UpdateNumShield(false);
                int[] typeItem14 = { 5 };
                int[] numItem14 = { 1 };
                UIRewardAll.instance.ShowItem(typeItem14, numItem14, false);
                break;
        }
        // Brings back the button hidden in ClickSpin.
        btnSpin.gameObject.SetActive(true);
    }

    System.DateTime ReadTimestamp(string key, System.DateTime defaultValue) {
        //Get datetime ticks as a long value from PlayerPrefs (or just return a prefered default bookmark)
        //If the value didn't exist then just return and use the default value
        var ticks = System.Convert.ToInt64(PlayerPrefs.GetString(key, "0"));
        if (ticks == 0)
            return defaultValue;

        //Create the DateTime out of the ticks
        return System.DateTime.FromBinary(ticks);
    }

    /// <summary>
    /// Stores the ToBinary value as text so that ReadTimestamp can parse it back.
    /// </summary>
    void WriteTimestamp(string key, System.DateTime time) {
        //Convert to binary bookmark ticks and save it as a string in PlayerPrefs
        PlayerPrefs.SetString(key, time.ToBinary().ToString());
    }

    /// <summary>
    /// Shows the explanation panel; the btnAbout object itself is hidden in Start.
    /// </summary>
    public void OpenAbout() {
        aboutSpin.SetActive(true);
    }

    public void CloseAbout() {
        aboutSpin.SetActive(false);
    }
}
