/*
 * Runs the PvP waiting room screen and supplies the local side of the match to the flow handler.
 * Start hides the floating ads, reports that the room has loaded, shows either the room code with
 * a join countdown or the public layout, and names the league. Overridden callbacks then fill the
 * profile slots as players arrive, show the win and loss points once every slot is filled, load
 * the match scene, or leave the room on timeout, failure or disconnect and return to chat or the
 * endless chooser. Static helpers turn rank points into levels and combat power into leagues; the
 * point formulas and the profile cards both use them.
 */
using System;
using UnityEngine;

using UnityEngine.UI;
using ABIPlugins;
using Facebook.Unity;
using Localization;

public class RoomManager : PvPRoomMonoBehaviour
{

    /* PUBLIC VARIABLE */
    /* PUBLIC VARIABLE */
    public static int winPointEnd;
    /// <summary>
    /// These hold the last values computed by the UpdateWinLosePoint overloads. Because they are
    /// static, they stay readable after this screen is gone.
    /// </summary>
    public static int losePointEnd;
    /// <summary>
    /// Passed as the minutes argument of the join countdown, which starts when the room has a
    /// password.
    /// </summary>
    public static int WAIT_JOIN_WITH_CODE_MINUTES = 5;
    /// <summary>
    /// The upper point bound of each level. GetLevelPvP returns the first index whose bound is not
    /// below the points, so the levels run from 0 to 15 and the list must stay in ascending order.
    /// </summary>
    public static int[] PointDatas = new int[] { 0, 50, 100, 200, 500, 1000, 2000, 4000, 7000, 10000, 15000, 20000, 30000, 50000, 70000, 100000 };
    /// <summary>
    /// Set by ShowLeaveButton and HideLeaveButton to mirror whether the leave buttons are visible.
    /// </summary>
    public static bool isCanLeaveRoom = false;
    public PvPPlayerProfile[] playerProfiles;
    public GameObject waitingOptText;
    public GameObject waitingFriendText;
    public GameObject roomCodeUIGroup;
    public GameObject noRoomCodeUIGroup;
    public Text roomCode;
    public Text winPoint;
    public Text losePoint;
    public Text champions;
    public Text countDownText;

    /* PRIVATE VARIABLE */
    /* PRIVATE VARIABLE */
    private int maxPlayer;

    // Info of match account
    public Text betAmount;
    public ImageChange betIcon;
    private Vector3 initBetPos = Vector3.zero;

	public GameObject leaveButton;
	public GameObject leaveButton2;

	public GameObject betAmoutObj;

    /// <summary>
    /// Created only when the room has a password, so it stays null for public rooms;
    /// AllPlayerJoinedRoomDone checks for that.
    /// </summary>
    private CountDownClock waitJoinClock;

    /* ENGINE FUNCTION */
    /* ENGINE FUNCTION */
    void Awake()
    {
        this.maxPlayer = this.playerProfiles.Length;
        if (this.betIcon != null)
        {
            this.initBetPos = this.betIcon.transform.position;
        }
    }

    void Start()
    {
		ABIPlugins.Singleton<CrossAdsManager>.Instance.HideFloatAds ();		
		// Leaving is allowed until every slot holds a player, at which point
		// OnSomePlayerDataChangeEvent hides the buttons.
		ShowLeaveButton();

        TSingleton<PvPGameFlowHandler>.Instance.FireGameEvent(PvPSyncDataCode.LoadRoomCompleted, null);

        /* Make count down for waiting opponent 5 minutes*/
        if (noRoomCodeUIGroup != null && roomCodeUIGroup != null)
        {
            // A password marks a private room. Its code is shown and the join countdown starts,
            // and OnCountDownTimeOut leaves the room unless AllPlayerJoinedRoomDone stops the
            // countdown first.
            if (string.IsNullOrEmpty(TSingleton<PvPGameFlowHandler>.Instance.Config.password))
            {
                // No room code
                noRoomCodeUIGroup.SetActive(true);
                roomCodeUIGroup.SetActive(false);
            }
            else
            {
                // There is room code
                roomCodeUIGroup.SetActive(true);
                noRoomCodeUIGroup.SetActive(false);
                this.roomCode.text = TSingleton<PvPGameFlowHandler>.Instance.Config.password;
                waitJoinClock = CountDownClock.CreateClockInstance(false);
                waitJoinClock.StartCountdown(0, WAIT_JOIN_WITH_CODE_MINUTES, 0, OnCountdownTick, OnCountDownTimeOut);
            }
        }
        // The league number is 1-based: UpdateChampions and GetBonusPointByLeague subtract one
        // before indexing their six-entry arrays, so CalcCPRange must yield 1 to 6.
        this.UpdateChampions((int)CalcCPRange());
    }

    public void OnCountdownTick(string time)
    {
        // Receives the remaining time as formatted by the clock and inserts it into the localized
        // wait text.
        countDownText.text = TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue(
            LocalizationKey.pvp_time_wait, time);
    }

    public void OnCountDownTimeOut()
    {
        // On timeout the player leaves and returns to the screen they came from, chat or the
        // endless mode chooser; a full-skill room gives the skins back, as the other exits do.
        if (ItemManager.isPvpFullSkill)
        {
            ItemManager.isPvpFullSkill = false;
            ItemManager.EnableSkinSuperLeague();
        }
        // The scene change runs inside the LeaveRoom callback, and fromChat decides which screen
        // to return to.
        TSingleton<PvPGameFlowHandler>.Instance.LeaveRoom(() =>
        {
            if (ItemManager.fromChat)
            {
                 Singleton<WaitScene>.Instance.LoadScene("ChatScene");
            }
            else
            {
                Singleton<WaitScene>.Instance.LoadScene("EndLessChose");
            }
            
        });
    }

    /* PUBLIC FUNCTIONS */
    /* PUBLIC FUNCTIONS */
    public override string CreateLevelData()
    {
        // Generates level data for the local league in the shared PvPLevelGenerator and returns it
        // serialized as JSON.
        CPRange cpRange = CalcCPRange();
        TSingleton<PvPLevelGenerator>.Instance.CreateLevelData(cpRange);
        return TSingleton<PvPLevelGenerator>.Instance.ToJsonString();
    }

    public override void OnSubOrAddBetEvent(int betAmount, BetType type)
    {
        BPDebug.LogMessage("OnSubOrAddBetEvent: betAmount =" + betAmount + "BetType = " + type.ToString());

        // Crystal stakes change the TotalCrystal balance, and every other bet type changes Gold.
        // The amount is added as it is, so a negative one lowers the balance: Gold 500 plus -100
        // leaves 400.
        if (type == BetType.Crystal)
        {
            //Level Manager SaveGold
            PlayerPrefs.SetInt("TotalCrystal", PlayerPrefs.GetInt("TotalCrystal", 0) + betAmount);
        }
        else
        {
            //Level Manager SaveGold
            PlayerPrefs.SetInt("Gold", PlayerPrefs.GetInt("Gold", 0) + betAmount);
        }
    }

    public override void OnReceivedSyncLevelDataEvent(string jsonLevelData)
    {
        BPDebug.LogMessage("OnReceivedSyncLevelDataEvent: " + jsonLevelData);
        // Loads the received level into the same shared generator that CreateLevelData fills
        // locally.
        TSingleton<PvPLevelGenerator>.Instance.ParseLevelData(jsonLevelData);
    }

    public override void OnGameFlowEvent(PvPGameFlowEvent eventType)
    {
        string warningMessage = string.Empty;
        BPDebug.LogMessage("OnGameFlowEvent: " + eventType.ToString());

        // Events without a case here are ignored.
        switch (eventType)
        {
            case PvPGameFlowEvent.StartLoadingGameScene:

                // The two checks are independent. If maxPlayer matches neither, no scene loads,
                // but the ship reset and the data sync below still run.
                if (maxPlayer == MAX_PLAYER.PVP2)
                {
                    Singleton<WaitScene>.Instance.LoadScene("MultiPlayerGame");
                }
                if (maxPlayer == MAX_PLAYER.PVP4)
                {
                    Singleton<WaitScene>.Instance.LoadScene("4PlayerGame");
                }
                
                // Whatever ship InitLocalPlayerData picked, the data synced to the room carries
                // ship 1 with skill 0.
                PvPGameManager.playerData.ownedShip = 1;
                PvPGameManager.playerData.shipSkill = 0;
                TSingleton<PvPGameFlowHandler>.Instance.FireGameEvent(PvPSyncDataCode.GameDataChange, PvPGameManager.playerData);
                break;

            case PvPGameFlowEvent.AllPlayerJoinedRoomDone:
                // The room is full: the join countdown ends here.
                if (waitJoinClock != null)
                {
                    waitJoinClock.StopCountdown();
                }
                if (waitingOptText != null)
                {
                    waitingOptText.SetActive(false);
                }
                if (waitingFriendText != null)
                {
                    waitingFriendText.SetActive(false);
                }
                break;

            case PvPGameFlowEvent.WaitOptReplayTimeOut:

                // Each exit case below follows the same order. First it gives the super league
                // skins back if full-skill mode was on, then it leaves the room without a
                // callback. Last it shows a localized popup whose confirm callback returns to chat
                // or to the endless chooser.
                if (ItemManager.isPvpFullSkill)
                {
                    ItemManager.isPvpFullSkill = false;
                    ItemManager.EnableSkinSuperLeague();
                }

                // LeaveRoom is called before the popup appears, and the scene changes only when
                // the popup is confirmed.
                TSingleton<PvPGameFlowHandler>.Instance.LeaveRoom(null);
                warningMessage = TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue(
                    LocalizationKey.msg_wait_one_player_timeout);
                SingletonPopup<DialogConfirm>.Instance.Show(warningMessage, null, () =>
                {
                    if (ItemManager.fromChat)
                    {
                        Singleton<WaitScene>.Instance.LoadScene("ChatScene");
                    }
                    else
                    {
                        Singleton<WaitScene>.Instance.LoadScene("EndLessChose");
                    }
                });
                break;

            case PvPGameFlowEvent.ReplayFailedSomePlayerLeavedRoom:

                if (ItemManager.isPvpFullSkill)
                {
                    ItemManager.isPvpFullSkill = false;
                    ItemManager.EnableSkinSuperLeague();
                }

                // The same exit sequence, with the message that another player left.
                TSingleton<PvPGameFlowHandler>.Instance.LeaveRoom(null);
                warningMessage = TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue(
                    LocalizationKey.pvp_one_player_left_room);
                SingletonPopup<DialogConfirm>.Instance.Show(warningMessage, null, () =>
                {
                    if (ItemManager.fromChat)
                    {
                        Singleton<WaitScene>.Instance.LoadScene("ChatScene");
                    }
                    else
                    {
                        Singleton<WaitScene>.Instance.LoadScene("EndLessChose");
                    }
                });
                break;

            case PvPGameFlowEvent.JoinRoomFailed:

                if (ItemManager.isPvpFullSkill)
                {
                    ItemManager.isPvpFullSkill = false;
                    ItemManager.EnableSkinSuperLeague();
                }

                // The same exit sequence, for a failed join.
                TSingleton<PvPGameFlowHandler>.Instance.LeaveRoom(null);
                warningMessage = TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue(
                    LocalizationKey.msg_join_room_failed);
                SingletonPopup<DialogConfirm>.Instance.Show(warningMessage, null, () =>
                {
                    if (ItemManager.fromChat)
                    {
                        Singleton<WaitScene>.Instance.LoadScene("ChatScene");
                    }
                    else
                    {
                        Singleton<WaitScene>.Instance.LoadScene("EndLessChose");
                    }
                });
                break;

            case PvPGameFlowEvent.Disconnected:

                if (ItemManager.isPvpFullSkill)
                {
                    ItemManager.isPvpFullSkill = false;
                    ItemManager.EnableSkinSuperLeague();
                }

                // The same exit sequence, for a lost connection; here the message is looked up
                // inline.
                TSingleton<PvPGameFlowHandler>.Instance.LeaveRoom(null);                
                SingletonPopup<DialogConfirm>.Instance.Show(
                    TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.popup_disconnected),
                    null, () =>
                {
                    if (ItemManager.fromChat)
                    {
                        Singleton<WaitScene>.Instance.LoadScene("ChatScene");
                    }
                    else
                    {
                        Singleton<WaitScene>.Instance.LoadScene("EndLessChose");
                    }
                });
                break;
        }
    }

    /// <summary>
    /// Slot i shows entry i, so the list needs at least as many entries as there are profile slots,
    /// or the indexing throws. A null entry shows the animated placeholder.
    /// </summary>
    public override void OnSomePlayerDataChangeEvent(PvPPlayerData[] listPlayerDatas, DataIn dataPlace)
    {
        BPDebug.LogMessage("OnRoomDataChangeEvent: " + dataPlace.ToString());
        // Counts the filled slots to tell when the room is full.
        int countPlayerInfoData = 0;
        for (int i = 0; i < this.playerProfiles.Length; i++)
        {
            if (listPlayerDatas[i] != null)
            {
                countPlayerInfoData++;
                this.playerProfiles[i].SetData(listPlayerDatas[i]);
            }
            else
            {
                this.playerProfiles[i].StartAnimateAvatar();
                this.playerProfiles[i].ClearData();
            }
        }

        //Kiem tra neu da du nguoi choi trong match thi cap nhat UI Bet info roi an nut leave room di
        if (countPlayerInfoData == this.playerProfiles.Length && this.playerProfiles.Length == this.maxPlayer)
        {
            // In a full two-player room, the last entry is the opponent whose points set the
            // stakes.
            if (maxPlayer == MAX_PLAYER.PVP2)
            {
                this.UpdateWinLosePoint(listPlayerDatas[listPlayerDatas.Length - 1].pvpPoint);
                HideLeaveButton();
            }

            if (maxPlayer == MAX_PLAYER.PVP4)
            {
                // In a four-player room the three entries after the local player's are the opponents.
                int[] optPoint = new int[listPlayerDatas.Length - 1];
                for (int i = 0; i < optPoint.Length; i++)
                {
                    optPoint[i] = listPlayerDatas[i + 1].pvpPoint;
                }
                this.UpdateWinLosePoint(optPoint);
                this.UpdateBetInfo();
                HideLeaveButton();
            }
			else
			{
                // This else belongs to the PVP4 check alone, so a full two-player room also lands
                // here and hides the bet display.
                if (betAmoutObj != null)
                {
                    betAmoutObj.SetActive(false);
                }
            }
        }
        else
        {
            // The room is not full: the stakes are blanked and leaving is allowed again, so a slot
            // emptying reopens the leave buttons.
            if (winPoint != null)
            {
                winPoint.text = string.Empty;
            }

            if (losePoint != null)
            {
                losePoint.text = string.Empty;
            }

            if (betAmount != null)
            {
                betAmount.text = string.Empty;
            }
           
            ShowLeaveButton();
        }
    }

	/// <summary>
	/// Blocks leaving once the room is full. The static flag can be read without a reference to a
	/// RoomManager.
	/// </summary>
	void HideLeaveButton()
	{
		isCanLeaveRoom = false;
		if (leaveButton != null) {
			leaveButton.SetActive (false);
		}
		if (leaveButton2 != null) {
			leaveButton2.SetActive (false);
		}

	}

	void ShowLeaveButton()
	{
		isCanLeaveRoom = true;
		if (leaveButton != null) {
			leaveButton.SetActive (true);
		}

		if (leaveButton2 != null) {
			leaveButton2.SetActive (true);
		}
	}

    /// <summary>
    /// Builds the local player's card from saved prefs and item state, and also stores it in
    /// PvPGameManager.playerData, which the StartLoadingGameScene case edits and syncs. userId,
    /// matchTime and winReason keep their default values.
    /// </summary>
    public override PvPPlayerData InitLocalPlayerData()
    {
		PvPPlayerData playerData = new PvPPlayerData();

        playerData.isDefeat = false;
		playerData.name = PlayerPrefs.GetString("NameUser", "NoName");
		playerData.pvpPoint = PlayerPrefs.GetInt("RankPoint", 0);
		playerData.cp = ItemManager.combatPower;
		playerData.winPercent = Singleton<ItemManager>.Instance.GetWLPercent(this.maxPlayer);
        playerData.countryCode = TSingleton<FlagManager>.Instance.GetMyContryCode();
        playerData.wave = 0;
        playerData.waveTime = 0;

        // GetInt without a default gives 0 when the key is missing, and the profile card shows 0
        // as no VIP label.
        playerData.vip = PlayerPrefs.GetInt("Vip");

        // Three lives in a two-player room, one otherwise.
        playerData.life = this.maxPlayer == MAX_PLAYER.PVP2 ? 3 : 1;

        // Picks the highest ship from 4 to 10 whose ownership pref is 1, and falls back to ship 3.
        // For example, owning ships 5 and 7 gives 7.
        int indexShip = 3;
        for (int i = 4; i <= 10; i++)
        {
            if (PlayerPrefs.GetInt(UpgradeWP.GetSpaceShipPrefs(i), 0) == 1)
            {
                indexShip = i;
            }
        }

        playerData.ownedShip = indexShip;

        // Ship numbers are 1-based but GetSkillSpaceShip is 0-based, so ship 3 reads
        // indexSkinSpaceship3 through case 2.
        playerData.shipSkill = GetSkillSpaceShip(indexShip - 1);

		PvPGameManager.playerData = playerData;

		return playerData;
    }

    /// <summary>
    /// Returns 0 for indexes with no case: ships 9 and 10 have no skins.
    /// </summary>
    public static int GetSkillSpaceShip(int shipIndex)
    {
        var result = 0;
        // Case n returns the skin index of ship n + 1.
        switch (shipIndex)
        {
            case 0:
                result = ItemManager.indexSkinSpaceship1;
                break;
            case 1:
                result = ItemManager.indexSkinSpaceship2;
                break;
            case 2:
                result = ItemManager.indexSkinSpaceship3;
                break;
            case 3:
                result = ItemManager.indexSkinSpaceship4;
                break;
            case 4:
                result = ItemManager.indexSkinSpaceship5;
                break;
            case 5:
                result = ItemManager.indexSkinSpaceship6;
                break;
            case 6:
                result = ItemManager.indexSkinSpaceship7;
                break;
            case 7:
                result = ItemManager.indexSkinSpaceship8;
                break;
        }

        return result;
    }

    /* PRIVATE FUNCTIONS */
    /* PRIVATE FUNCTIONS */
    private void UpdateWinLosePoint(int optPoint)
    {
        // The level gap sets the stakes: win = 20 - (own level - opponent level) + league bonus,
        // and loss = 15 + gap + bonus. For example, 600 own points (level 5) against 120 (level 3)
        // in league 2 gives gap 2 and bonus 4, so win is 22 and loss is 21; beating a weaker
        // player pays less.
        int yourWinPoint = 20 - (GetLevelPvP(PlayerPrefs.GetInt("RankPoint", 0)) - GetLevelPvP(optPoint)) + GetBonusPointByLeague();
        int yourLosePoint = 15 + (GetLevelPvP(PlayerPrefs.GetInt("RankPoint", 0)) - GetLevelPvP(optPoint)) + GetBonusPointByLeague();

        winPointEnd = yourWinPoint;
        losePointEnd = yourLosePoint;

        // The localized title_win and title_lose texts are used as string.Format templates, with
        // the number as argument 0.
        this.winPoint.text = string.Format(
            TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue("title_win"), yourWinPoint);
        this.losePoint.text = string.Format(
            TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue("title_lose"), yourLosePoint);
        
        if (waitingOptText != null)
        {
            waitingOptText.SetActive(false);
        }
        if (waitingFriendText != null)
        {
            waitingFriendText.SetActive(false);
        }
    }

    private int GetBonusPointByLeague()
    {
        // League 1 adds nothing and each higher league adds 4 more, up to 20 in league 6.
        int[] bonusPoints = new int[]
        {
            0, 4, 8, 12, 16, 20
        };
        CPRange cpRange = RoomManager.CalcCPRange();
        return bonusPoints[(int)cpRange - 1];
    }

    private void UpdateWinLosePoint(int[] optPoint)
    {
        int yourWinPoint = 0;
        int yourLosePoint = 0;

        // Reads exactly three opponents, optPoint[0] to optPoint[2]. It averages their win and
        // loss terms with integer division, then adds the league bonus once. For example, own
        // level 5 against levels 3, 5 and 8 gives win terms 18+20+23 = 61, and 61/3 = 20; the loss
        // terms are 17+15+12 = 44, and 44/3 = 14.
        for (int i = 1; i <= 3; i++)
        {
            yourWinPoint += 20 - (GetLevelPvP(PlayerPrefs.GetInt("RankPoint", 0)) - GetLevelPvP(optPoint[i - 1]));
            yourLosePoint += 15 + (GetLevelPvP(PlayerPrefs.GetInt("RankPoint", 0)) - GetLevelPvP(optPoint[i - 1]));
        }
        int bonusPoint = GetBonusPointByLeague();
        yourLosePoint = yourLosePoint / 3;
        yourWinPoint = yourWinPoint / 3;

        yourLosePoint += bonusPoint;
        yourWinPoint += bonusPoint;

        winPointEnd = yourWinPoint;
        losePointEnd = yourLosePoint;

        this.winPoint.text = string.Format(
            TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue("title_win"), yourWinPoint);
        this.losePoint.text = string.Format(
            TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue("title_lose"), yourLosePoint);
    }
    
    private void UpdateBetInfo()
    {
        if (betAmoutObj != null)
        {
            betAmoutObj.SetActive(true);
        }

        if (this.betAmount != null && this.betIcon != null)
        {
            // Shows the stake from the flow handler's config, with icon 0 for crystals and icon 1
            // for any other bet type.
            PvPGameConfig gameCfg = TSingleton<PvPGameFlowHandler>.Instance.Config;
            this.betAmount.text = gameCfg.bet.ToString();
            this.betIcon.ChangeImageUI((gameCfg.betType == BetType.Crystal) ? 0 : 1, false);
        }
    }

    private void UpdateChampions(int cpRange)
    {
        // League names are fixed English strings, indexed by the 1-based league number.
        string[] champLeagueNames = new string[]
        {
            "Fly League", "Owl League", "Hawk League", "Phoenix League", "Dragon League", "Super League"
        };
        this.champions.text = champLeagueNames[cpRange - 1];
    }

    public static CPRange CalcCPRange()
    {
		// Full-skill mode always yields Range_6, whatever the combat power.
		if (ItemManager.isPvpFullSkill)
		{
			return CPRange.Range_6;
		}
		CombatPowerManager cpManager = new CombatPowerManager();
		float[] maxCpRanges = null;
        // The thresholds come from the CrossAdsManager config. When that config is null, null is
        // passed on and CombatPowerManager decides the range.
        if (ABIPlugins.Singleton<CrossAdsManager>.Instance.Config != null)
        {
            maxCpRanges = ABIPlugins.Singleton<CrossAdsManager>.Instance.Config.combatPowerPvPRanges;
        }
        return (CPRange)cpManager.GetPvPRangeByCombat(maxCpRanges);
    }

    public static int[] CalcDevideCPRange(bool isTwoPlayer, int range)
    {
        CombatPowerManager cpManager = new CombatPowerManager();

        CrossAdsConfig crossAdsConfig = ABIPlugins.Singleton<CrossAdsManager>.Instance.Config;
        // Splits the given range using the same configured thresholds as CalcCPRange.
        return cpManager.GetDevideCPRange(crossAdsConfig.combatPowerPvPRanges, range);
    }

    public void OnClickInvite()
    {
        // The room password is parsed as an integer for the share message, so it must be numeric;
        // otherwise int.Parse throws.
        SingletonGame<FBManager>.Instance.shareMessage(int.Parse(TSingleton<PvPGameFlowHandler>.Instance.Config.password), TSingleton<PvPGameFlowHandler>.Instance.Config.bet);

        // Then opens the Facebook app invite with a link built from the app id.
        FB.Mobile.AppInvite(new System.Uri("https://fb.me/" + FB.AppId), null, null);
    }

    public static int GetLevelPvP(int point)
    {
        // For example, 0 points gives level 0 and 120 gives level 3, since the first bound not
        // below it is 200. Exactly 100000 gives 15, and anything above every bound also gives 15.
        for (int i = 0; i < PointDatas.Length; i++)
        {
            if (point <= PointDatas[i])
            {
                return i;
            }
        }
        return PointDatas.Length - 1;
    }

    public static bool CheckConnection()
    {
        // Only the device reachability flag is checked. With no network, a localized popup is
        // shown and false is returned.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            ABIPlugins.SingletonPopup<DialogConfirm>.Instance.Show(TSingleton<Localization.LocalizationManager>.Instance
                .GetLocalizedValue(LocalizationKey.msg_check_internet), null, null);

            return false;
        }

        return true;
    }
}
