/*
 * Keeps game-wide state in static fields and saves player progress and counters in PlayerPrefs
 * through small get/set helpers. Awake preloads popups. Start then syncs internet time and applies
 * first-launch and VIP-based grants, after which UpdateData loads saved values into the statics
 * and keeps the object across scenes, and CheckVipForUpdateOnly may recompute VIP once. Update
 * counts the free-spin timer down one second at a time and saves it on each tick. Chest, piece and
 * miniship ticket counts go through WriteCode and ReadCode as an encoded binary string, and weekly
 * quest deadlines are saved as DateTime binary values in strings.
 */
using System;
using ABIPlugins;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Other code reaches it through the Instance of the Singleton base, which CheckVipForUpdateOnly
/// also uses.
/// </summary>
public class ItemManager : Singleton<ItemManager>
{

    public byte[] levelsData = new byte[18];
    public static bool createOrJoinRoomWithCode;
    public bool addGold;
    public static bool powerUp = false;
    public static bool superPower = false;
    public static bool activeBoom = false;
    public static bool activeInvi = false;
    public static bool life = false;
    public static bool isDrag = false;
    public static int secDoubleGold = 0;
    public static bool isLoginFBInvite = false;
    public static int shipRecommend = 0;
    public static bool isBottom = false;
    public static int lvBoss = 0, lvBossSee = 0;
    public static bool checkDrop = false;
    public static bool isPause;
    public static bool isHomeKey;
    public static bool isInvi;
    public static bool isBackSelectLV = false;
    public static int maxPlayer;
    public static bool loadSuccess;
    public static bool peerLoadSuccess;

    public static int combatPower = 0;

    //Quick Match
    public static int wlPercent = 0;
    public static int levelShowRecommend = 0;
    public static int skinTryNow = 0;
    public static int shipTryNow = 0;
    public static int miniShipTryNow = 0;
    public static bool isAnimGoldReceive = false;
    public static bool isInUpgrade = false;
    public static bool isShowDailyGift = false;
    public static bool isCheckRentGun = false;
    public static bool isSaleInappShow = false;
    public static bool isSubcriptionShow = false;
    public static bool isStarterPackShow = false;

    public static bool isLoadingMulti = false;
    public static bool isPeerLoading = false;

    public static bool isBackBoss = false;

    public static bool statusFirstGame = false;

    //start pack
    public static int startShip = 0;

    public static int typeInappShow = 0;

    public static bool isPassCampaign = false;

    //VIP
    public static int vip = 0;
    /// <summary>
    /// Active skin index for each ship type 1 to 8, loaded from the SkinActiveN prefs.
    /// DisableSkinSuperLeague zeroes all eight and EnableSkinSuperLeague reloads them.
    /// </summary>
    public static int indexSkinSpaceship1 = 0;
    public static int indexSkinSpaceship2 = 0;
    public static int indexSkinSpaceship3 = 0;
    public static int indexSkinSpaceship4 = 0;
    public static int indexSkinSpaceship5 = 0;
    public static int indexSkinSpaceship6 = 0;
    public static int indexSkinSpaceship7 = 0;
    public static int indexSkinSpaceship8 = 0;

    //Tournament League

    public static CPRange activeTourCP = CPRange.Range_1;
    /// <summary>
    /// Integer form of the CPRange computed once in Start. activeTourCP is refreshed separately by
    /// UpdateCP.
    /// </summary>
    public static int tournamentLeague = 0;

    //Wheel
    public int secFreeSpin;

    //PVP Random Level
    public static int levelDiff;

    public int levelBullet;

    public static bool isHome = false;

    //Best Sale
    public static bool isBestSaleShow = false;
    public static bool isBestSaleShowed = false;
    public static bool isShowedSub = false;
    public static int idPackSub = 0;
    public static int packBestSaling = 0;

    public static bool isSpecialMode = false;
    public static bool isSpecialSkin = false;
    public static int levelSpecial = 0;

    public static bool fromChat = false;

    //Weeky Quest Time
    public static TimeSpan countDownWeekyQuest;
    /// <summary>
    /// Deadline of the current weekly quest period. countDownWeekyQuest is its distance from
    /// TimeFromToGoogle's Now().
    /// </summary>
    public static DateTime timeRemainQuest;
    /// <summary>
    /// Length of a weekly period in seconds: 7 * 24 * 3600 = 604800.
    /// </summary>
    public int timeResetWeek = 604800;
    /// <summary>
    /// Accumulator for the one-second tick in Update. Starting at 1 means the first decrement comes
    /// about a second after load.
    /// </summary>
    private float sec = 1;

    //weekyquest
    public static int[] timeCooldownQuest = new int[12] { 0, 600, 1200, 1800, 3000, 4200, 5400, 6600, 7800, 9000, 10200, 11400 };
    public static bool isQuestAvaiable = false;
    public static bool isAllowQuest = false;
    public static int dropRateQuest = 0;

    //pair mini
    public static int countAvaiableMini = 0;

    //pvp full skill
    public static bool isPvpFullSkill = false;

    //Boss_World
    public static bool superPVP = false;
    public static float totalDameInTurn = 0;
    /// <summary>
    /// Loaded from the DamgeInBosWolrd pref in Start.
    /// </summary>
    public static float totalDameBossWorld = 0;

    //items in Game
    public static int numPower = 0;
    /// <summary>
    /// These in-game item counts are loaded by the UpdateNumX methods with get true and written
    /// back with get false.
    /// </summary>
    public static int numSuper = 0;
    public static int numLife = 0;
    public static int numBoom = 0;
    public static int numShield = 0;

    public static ChannelData pwmChannelInfo;
    public static bool pwmPublicChannel;
    public static bool isChatScene;

    public static PWMData pwmData;

    /// <summary>
    /// The explicit values let the enum be cast to and from int. Start resets typeAds to NONE.
    /// </summary>
    public enum TypeAds
    {
        NONE = 0,
        ADMOB = 1,
        IRONSOURCE = 2
    }
    public static TypeAds typeAds = TypeAds.NONE;
    public static float sizeYCamera = 6.4f;

    /// <summary>
    /// Adds the milliseconds to the Unix epoch, and the result has Kind Unspecified. For example,
    /// 86400000 gives exactly one day after the epoch.
    /// </summary>
    public static DateTime ConvertTimestampToUTCtime(long timestamp) // miliseconds
    {
        DateTime startTime = new DateTime(1970, 1, 1, 0, 0, 0, 0);
        return startTime.AddMilliseconds(timestamp);
    }

    /// <summary>
    /// Inverse of ConvertTimestampToUTCtime. No time zone conversion is done, so the input must
    /// already be UTC, and the cast to long truncates fractions of a millisecond.
    /// </summary>
    public static long ConvertUTCtimeToTimestamp(DateTime UTCtime) // miliseconds
    {
        DateTime startTime = new DateTime(1970, 1, 1, 0, 0, 0, 0);
        TimeSpan finalTime = (UTCtime - startTime);
        return (long)finalTime.TotalMilliseconds;
    }

    /// <summary>
    /// If the app quits during a boss-world session, one more RequestJoinBossWorld call is sent
    /// with true and the current boss's id.
    /// </summary>
    private void OnApplicationQuit()
    {
        if (GAMESTATE.isBossWorld)
        {
            DungRequestBehaviour.mJoinBossWorld.RequestJoinBossWorld(true, GAMESTATE.bossWorld.id);
        }
    }

    private void OnApplicationPause(bool pause)
    {
    }
    /// <summary>
    /// Loads the count when get is true, and otherwise saves it. Shield, Boom, Life and Super save
    /// negative counts as 0, while the static field keeps its own value.
    /// </summary>
    public void UpdateNumShield(bool get = true)
    {
        if (get)
        {
            numShield = PlayerPrefs.GetInt("NumShield", 0);
        }
        else
        {
            PlayerPrefs.SetInt("NumShield", numShield<0? 0: numShield);
        }
    }
    public void UpdateNumBoom(bool get = true)
    {
        if (get)
        {
            numBoom = PlayerPrefs.GetInt("NumBoom", 0);
        }
        else
        {
            PlayerPrefs.SetInt("NumBoom", numBoom < 0 ? 0 : numBoom);
        }
    }
    public void UpdateNumLife(bool get = true)
    {
        if (get)
        {
            numLife = PlayerPrefs.GetInt("NumLife", 0);
        }
        else
        {
            PlayerPrefs.SetInt("NumLife", numLife < 0 ? 0 : numLife);
        }
    }
    public void UpdateNumSuper(bool get = true)
    {
        if (get)
        {
            numSuper = PlayerPrefs.GetInt("NumSuper", 0);
        }
        else
        {
            PlayerPrefs.SetInt("NumSuper", numSuper<0? 0: numSuper);
        }
    }
    public void UpdateNumPower(bool get = true)
    {
        if (get)
        {
            numPower = PlayerPrefs.GetInt("NumPower", 0);
        }
        else
        {
            PlayerPrefs.SetInt("NumPower", numPower);
        }
    }

    /// <summary>
    /// Runs before Start, so popups are preloaded before any of Start's setup.
    /// </summary>
    void Awake()
    {
        PopupManager.Instance.Preload();
    }

    /// <summary>
    /// Runs once, guarded by the vipUpdate1 flag. The VIP level becomes the index of the first
    /// threshold that PointVip is below. For example, 7 points pass 1, 2 and 5 but are below 10 at
    /// index 3, giving VIP 3, and 0 points give VIP 0.
    /// </summary>
    public void CheckVipForUpdateOnly()
    {
        if(PlayerPrefs.GetInt("vipUpdate1") == 0)
        {
            PlayerPrefs.SetInt("vipUpdate1", 1);
            int[] vipPoint = new int[12] { 1, 2, 5, 10, 20, 50, 100, 200, 500, 1000, 1500, 2000 };
            int pointVip = PlayerPrefs.GetInt("PointVip", 0);
            for (int i = 0; i < vipPoint.Length; i++)
            {
                if (pointVip < vipPoint[i])
                {
                    Instance.SetVip(i,vipPoint.Length);
                    break;
                }

                // Reached only when no threshold stopped the loop: 2000 points or more end on the
                // last pass and get VIP 12.
                if (i == vipPoint.Length - 1)
                {
                    Instance.SetVip(vipPoint.Length, vipPoint.Length);
                }
            }
        }
    }

    void Start()
    {

        // Overwrites the stored buildVersion string on every launch.
        PlayerPrefs.SetString("buildVersion", "5.77");
        AsynDateTime.Instance.AsynInternetTime();
        tournamentLeague = (int)RoomManager.CalcCPRange();
        // Before the first tutorial is passed, a tryLevel extra from a Google Play Instant install
        // presets the saved Level. Text that fails to parse leaves tryLevel at 0, and 0 is stored.
        if (PlayerPrefs.GetInt("firstTutorialPass", 0) == 0)
        {
            string tryLevelText = GooglePlayInstant.InstallLauncher.GetPostInstallIntentStringExtra("tryLevel");
            if(!string.IsNullOrEmpty(tryLevelText))
            {
                int tryLevel = 0;
                int.TryParse(tryLevelText, out tryLevel);
                PlayerPrefs.SetInt("Level", tryLevel);
            }
        }
        typeAds = TypeAds.NONE;
        // Weekly quests roll over only from level 4 on. This runs before UpdateData, so the vip
        // check inside UpdateTimeWeekyQuest sees the static vip as it stands now, not the value
        // loaded from the Vip pref.
        if (PlayerPrefs.GetInt("Level", 0) >= 4)
        {
            UpdateTimeWeekyQuest();
        }
        totalDameBossWorld = PlayerPrefs.GetFloat("DamgeInBosWolrd", 0);
        // VIP 7 or more guarantees at least one CardSnowBullet, and VIP 1 or more at least one
        // CardSheildTime. Higher stored counts are left as they are.
        if (PlayerPrefs.GetInt("Vip") >= 7)
        {
            if(PlayerPrefs.GetInt("CardSnowBullet", 0) < 1)
            {
                PlayerPrefs.SetInt("CardSnowBullet", 1);
            }
        }
        if(PlayerPrefs.GetInt("Vip") >= 1)
        {
            if (PlayerPrefs.GetInt("CardSheildTime", 0) < 1)
            {
                PlayerPrefs.SetInt("CardSheildTime", 1);
            }
        }
        // Above VIP 2, each entry of SyncDataUtil.maxValueCr is raised by one every time Start
        // runs.
        if (PlayerPrefs.GetInt("Vip") > 2)
        {
            for (int i = 0; i < SyncDataUtil.maxValueCr.Length; i++)
            {
                SyncDataUtil.maxValueCr[i] = SyncDataUtil.maxValueCr[i] + 1;
                Debug.Log(SyncDataUtil.maxValueCr[i]);
            }
        }
        // Counts the set flags among StartPack2 to StartPack6, and all five set marks Pass3Days.
        int pack = 0;
        for (int i = 2; i < 7; i++)
        {
            if (PlayerPrefs.GetInt("StartPack" + i,0) == 1)
            {
                pack++;
            }
        }

        if(pack == 5)
        {
            PlayerPrefs.SetInt("Pass3Days", 1);
        }

        // CheckVipForUpdateOnly runs after UpdateData, so a recomputed VIP replaces the vip value
        // UpdateData has just loaded.
        UpdateData();
        CheckVipForUpdateOnly();
    }

    public void UpdateData()
    {
        lvBoss = PlayerPrefs.GetInt("LevelBoss", 0);
        lvBossSee = PlayerPrefs.GetInt("LevelBossSee", 0);

        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        Input.multiTouchEnabled = false;
        // Keeps this manager alive across scene loads.
        DontDestroyOnLoad(this.gameObject);

        vip = PlayerPrefs.GetInt("Vip");

        indexSkinSpaceship1 = PlayerPrefs.GetInt("SkinActive1", 0);
        indexSkinSpaceship3 = PlayerPrefs.GetInt("SkinActive3", 0);
        indexSkinSpaceship2 = PlayerPrefs.GetInt("SkinActive2", 0);
        indexSkinSpaceship4 = PlayerPrefs.GetInt("SkinActive4", 0);
        indexSkinSpaceship5 = PlayerPrefs.GetInt("SkinActive5", 0);
        indexSkinSpaceship6 = PlayerPrefs.GetInt("SkinActive6", 0);
        indexSkinSpaceship7 = PlayerPrefs.GetInt("SkinActive7", 0);
        indexSkinSpaceship8 = PlayerPrefs.GetInt("SkinActive8", 0);

        // Sets to 1 the prefs keys that UpgradeWP gives for ship types 1 to 3, on every call,
        // whatever was stored.
        PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(1), 1);
        PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(2), 1);
        PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(3), 1);

        UpdateValue();
        // Each call overwrites the static wlPercent, so afterwards it holds the 4-player
        // percentage.
        UpdateWLPercent(2);
        UpdateWLPercent(4);
        UpdateCP();
        UpdateNumBoom();
        UpdateNumLife();
        UpdateNumPower();
        UpdateNumSuper();
        UpdateNumShield();

        secFreeSpin = PlayerPrefs.GetInt("SecFreeSpinNew", 0);

        // A set StartPack flag also sets StartPack2. Start counts packs before calling UpdateData,
        // so this mark is first counted on the next Start.
        if (PlayerPrefs.GetInt("StartPack",0) == 1)
            PlayerPrefs.SetInt("StartPack2", 1);

    }

    /// <summary>
    /// Stores the level, then sets CollectVipN to 1 for every N from 1 up to nVip, within
    /// 1..vipLevels. For example, nVip 3 with vipLevels 12 sets CollectVip1 to CollectVip3.
    /// Lowering the level never clears flags that are already set.
    /// </summary>
    public void SetVip(int nVip, int vipLevels)
    {
        vip = nVip;
        PlayerPrefs.SetInt("Vip", nVip);
        for (int i = 1; i <= vipLevels; i++)
        {
            if (vip >= i && PlayerPrefs.GetInt("CollectVip" + i,0) == 0)
            {
                PlayerPrefs.SetInt("CollectVip" + i, 1);
            }
        }
    }

    /// <summary>
    /// Each time the accumulated second runs out, the free-spin counter drops by one, is clamped at
    /// 0 and saved. Resetting sec to 1, rather than adding 1, drops any overshoot, so each tick
    /// spans at least one second.
    /// </summary>
    void Update()
    {
        sec -= Time.deltaTime;
        if (sec <= 0)
        {
            secFreeSpin--;
            sec = 1;
            if (secFreeSpin < 0)
                secFreeSpin = 0;
            PlayerPrefs.SetInt("SecFreeSpinNew", secFreeSpin);
        }
    }

    /// <summary>
    /// Maps the IsTouch and IsBottom prefs to isDrag and isBottom: 0 means false and any other
    /// value means true.
    /// </summary>
    public void UpdateValue()
    {
        if (PlayerPrefs.GetInt("IsTouch", 0) == 0)
            isDrag = false;
        else
            isDrag = true;

        if (PlayerPrefs.GetInt("IsBottom", 0) == 0)
            isBottom = false;
        else
            isBottom = true;
    }

    /// <summary>
    /// Writes the opposite of the current static into the pref, then reloads through UpdateValue so
    /// the static and the pref stay in step. ChangePositionDrag does the same for isBottom.
    /// </summary>
    public void ChangeDrag()
    {
        if (isDrag)
            PlayerPrefs.SetInt("IsTouch", 0);
        else
            PlayerPrefs.SetInt("IsTouch", 1);
        UpdateValue();
    }

    public void ChangePositionDrag()
    {
        if (isBottom)
            PlayerPrefs.SetInt("IsBottom", 0);
        else
            PlayerPrefs.SetInt("IsBottom", 1);
        UpdateValue();
    }

    /// <summary>
    /// Only once, when Level is above 4 and levelbosscheck_v2 is unset, both boss prefs become
    /// Level rounded down to a multiple of 4. For example, Level 11 gives 11 / 4 = 2 and stores 8.
    /// The statics are reloaded whether or not that step ran.
    /// </summary>
    public void UpdateValueBoss()
    {
        if (PlayerPrefs.GetInt("Level", 0) > 4)
        {
            if (PlayerPrefs.GetInt("levelbosscheck_v2", 0) == 0)
            {
                int bossCount = PlayerPrefs.GetInt("Level", 0) / 4;
                PlayerPrefs.SetInt("LevelBoss", bossCount * 4);
                PlayerPrefs.SetInt("LevelBossSee", bossCount * 4);
                PlayerPrefs.SetInt("levelbosscheck_v2", 1);
            }
        }
        lvBoss = PlayerPrefs.GetInt("LevelBoss", 0);
        lvBossSee = PlayerPrefs.GetInt("LevelBossSee", 0);
    }

    /// <summary>
    /// Stores the total from a new CombatPowerManager in both the static and the CombatPower pref,
    /// then refreshes activeTourCP.
    /// </summary>
    public void UpdateCP()
    {
        combatPower = new CombatPowerManager().CalculateTotalCP();
        PlayerPrefs.SetInt("CombatPower", combatPower);
        activeTourCP = RoomManager.CalcCPRange();
    }

    /// <summary>
    /// Integer win percentage from the WinMulti and LoseMulti keys suffixed with the mode,
    /// truncated, and 0 when no games are recorded. For example, 2 wins and 1 loss give 200 / 3 =
    /// 66. The parameter hides the static maxPlayer.
    /// </summary>
    public void UpdateWLPercent(int maxPlayer)
    {
        int win = PlayerPrefs.GetInt("WinMulti" + maxPlayer, 0);
        int lose = PlayerPrefs.GetInt("LoseMulti" + maxPlayer, 0);

        if (win + lose == 0)
        {
            wlPercent = 0;
        }
        else
        {
            wlPercent = (win * 100 / (win + lose));
        }
    }

    /// <summary>
    /// Same calculation as UpdateWLPercent, but it also overwrites the static wlPercent before
    /// returning it.
    /// </summary>
    public int GetWLPercent(int maxPlayer)
    {
        int win = PlayerPrefs.GetInt("WinMulti" + maxPlayer, 0);
        int lose = PlayerPrefs.GetInt("LoseMulti" + maxPlayer, 0);

        if (win + lose == 0)
        {
            wlPercent = 0;
        }
        else
        {
            wlPercent = (win * 100 / (win + lose));
        }
        return wlPercent;
    }

    /// <summary>
    /// Reads the WinMulti and LoseMulti keys with no suffix, which are separate keys from the
    /// per-mode ones the percentage methods use.
    /// </summary>
    public int GetWL(bool isWin)
    {
        int win = PlayerPrefs.GetInt("WinMulti", 0);
        int lose = PlayerPrefs.GetInt("LoseMulti", 0);
        if (isWin)
            return win;
        return lose;
    }

    /// <summary>
    /// Zeroes only the in-memory indices and leaves the SkinActiveN prefs untouched, so
    /// EnableSkinSuperLeague can restore them.
    /// </summary>
    public static void DisableSkinSuperLeague()
    {
        indexSkinSpaceship1 = 0;
        indexSkinSpaceship3 = 0;
        indexSkinSpaceship2 = 0;
        indexSkinSpaceship4 = 0;
        indexSkinSpaceship5 = 0;
        indexSkinSpaceship6 = 0;
        indexSkinSpaceship7 = 0;
        indexSkinSpaceship8 = 0;
    }

    public static void EnableSkinSuperLeague()
    {
        indexSkinSpaceship1 = PlayerPrefs.GetInt("SkinActive1", 0);
        indexSkinSpaceship3 = PlayerPrefs.GetInt("SkinActive3", 0);
        indexSkinSpaceship2 = PlayerPrefs.GetInt("SkinActive2", 0);
        indexSkinSpaceship4 = PlayerPrefs.GetInt("SkinActive4", 0);
        indexSkinSpaceship5 = PlayerPrefs.GetInt("SkinActive5", 0);
        indexSkinSpaceship6 = PlayerPrefs.GetInt("SkinActive6", 0);
        indexSkinSpaceship7 = PlayerPrefs.GetInt("SkinActive7", 0);
        indexSkinSpaceship8 = PlayerPrefs.GetInt("SkinActive8", 0);
    }

    /// <summary>
    /// Adds value to the stored count for that ship type. value may be negative, and the result is
    /// not clamped.
    /// </summary>
    public void AddNumSpaceShip(int typeSpaceShip, int value)
    {
        int numSpaceShip = PlayerPrefs.GetInt("NumSpaceship" + typeSpaceShip, 0);
        PlayerPrefs.SetInt("NumSpaceship" + typeSpaceShip, numSpaceShip + value);
    }

    #region CHEST

    // khi thu thap
    public int GetPiece()
    {
        return ReadCode("Piece");
    }

    public int GetNormalChest()
    {
        return ReadCode("NormalChest");
    }

    public int GetEpicChest()
    {
        return ReadCode("EpicChest");
    }

    public void AddPiece(int value)
    {
        int count = ReadCode("Piece") + value;
        WriteCode(count, "Piece");
    }

    /// <summary>
    /// This overload also reports the collection to AnalysticManager, while the overload without
    /// collectChest only updates the count. The EpicChest pair works the same way.
    /// </summary>
    public void AddNormalChest(int value, CollectChest collectChest)
    {
        int count = ReadCode("NormalChest") + value;
        WriteCode(count, "NormalChest");
        Singleton<AnalysticManager>.Instance.CollectNormalChest(collectChest);
    }
    public void AddNormalChest(int value)
    {
        int count = ReadCode("NormalChest") + value;
        WriteCode(count, "NormalChest");
    }

    public void AddEpicChest(int value, CollectChest collectChest)
    {
        int count = ReadCode("EpicChest") + value;
        WriteCode(count, "EpicChest");
        Singleton<AnalysticManager>.Instance.CollectEpicChest(collectChest);
    }

    public void AddEpicChest(int value)
    {
        int count = ReadCode("EpicChest") + value;
        WriteCode(count, "EpicChest");
    }

    //luu lai piece
    public void WriteCode(int piece, string key)
    {
        // Stores count * 32 + 5 as a base-2 string. For example, 3 gives 101, which is saved as
        // 1100101.
        int code = piece * 32 + 5;
        string str = Convert.ToString(code, 2);
        PlayerPrefs.SetString(key, str);

    }

    //Lay piece
    public int ReadCode(string key)
    {
        // Reverses WriteCode. A missing key reads as 0, and (0 - 5) / 32 truncates to 0. For
        // example, 1100101 is 101, and (101 - 5) / 32 = 3. Results below 0 are clamped, and a
        // stored string that is not binary makes Convert.ToInt32 throw.
        string code = PlayerPrefs.GetString(key, string.Empty);
        if (string.IsNullOrEmpty(code))
        {
            code = "0";
        }
        int pieceInt = Convert.ToInt32(code, 2);
        int piece = (pieceInt - 5) / 32;
        if (piece < 0)
            piece = 0;

        return piece;
    }

    #endregion

    public void SetBestTimeEndless(int value)
    {
        PlayerPrefs.SetInt("BestTimeEndless", value);
    }

    public int GetBestTimeEndless()
    {
        return PlayerPrefs.GetInt("BestTimeEndless", 0);
    }

    public int GetCurrentStartPack()
    {
        return PlayerPrefs.GetInt("CurrentStartPack", 1);
    }

    /// <summary>
    /// Advances the pack index by one and resets the show counter to 0.
    /// </summary>
    public void SetCurrentStartPack()
    {
        int startPack = GetCurrentStartPack() + 1;
        PlayerPrefs.SetInt("CurrentStartPack", startPack);
        PlayerPrefs.SetInt("ShowStartPack", 0);
    }

    public int GetShowStartPack()
    {
        return PlayerPrefs.GetInt("ShowStartPack", 0);
    }

    /// <summary>
    /// Counts showings from 0 to 4. The call that finds 4 wraps to 0 and advances CurrentStartPack,
    /// so from 0 each pack takes five calls before the next. In that case both SetCurrentStartPack
    /// and the final write store 0.
    /// </summary>
    public void SetShowStartPack()
    {
        int showPack = GetShowStartPack();
        if (showPack >= 4)
        {
            showPack = 0;
            SetCurrentStartPack();
        }
        else
        {
            showPack++;
        }

        PlayerPrefs.SetInt("ShowStartPack", showPack);
    }

    //Time Receive
    public void SetTimeReceiveCrystal(int value)
    {
        PlayerPrefs.SetInt("TimeReceiveCrystal", value);
    }

    public int GetTimeReceiveCrystal()
    {
        return PlayerPrefs.GetInt("TimeReceiveCrystal", 0);
    }

    //Play Day
    public void SetDayPlayed()
    {
        int dayPlayed = GetDayPlayed() + 1;
        PlayerPrefs.SetInt("DayPlayed", dayPlayed);
    }

    public int GetDayPlayed()
    {
        return PlayerPrefs.GetInt("DayPlayed", 0);
    }

    //Sale Item
    public void SetDaySaleItem(int day, int value)
    {
        PlayerPrefs.SetInt("CurrentSaleItem" + day.ToString(), value);
    }

    public int GetDaySaleItem(int day)
    {
        return PlayerPrefs.GetInt("CurrentSaleItem" + day.ToString(), 0);
    }

    //Sale Special
    public int GetPassLevelSpecial(int level)
    {
        return PlayerPrefs.GetInt("PassLevelSpecial" + level.ToString(),0);
    }

    public void SetPassLevelSpecial(int level)
    {
        PlayerPrefs.SetInt("PassLevelSpecial" + level.ToString(), 1);
    }

    public int GetPassSkinSpecial(int level)
    {
        return PlayerPrefs.GetInt("PassSkinSpecial" + level.ToString(),0);
    }

    public void SetPassSkinSpecial(int level)
    {
        PlayerPrefs.SetInt("PassSkinSpecial" + level.ToString(), 1);
    }

    #region Weeky_Quest Time
    public int GetCurrentWeekyQuest()
    {
        return PlayerPrefs.GetInt("CurrentWeekyQuest", 1);
    }

    /// <summary>
    /// Reset stores 1. Otherwise the value goes up by one to a cap of 12, which matches the twelve
    /// timeCooldownQuest entries indexed by this value minus 1.
    /// </summary>
    public void SetCurrentWeekyQuest(bool isReset = false)
    {
        if (isReset)
        {
            PlayerPrefs.SetInt("CurrentWeekyQuest", 1);
        }
        else
        {
            int weeky = GetCurrentWeekyQuest();
            if (weeky < 12)
            {
                weeky++;
                PlayerPrefs.SetInt("CurrentWeekyQuest", weeky);
            }
        }
    }

    public int GetCurrentWeek()
    {
        return PlayerPrefs.GetInt("CurrentWeek", 0);
    }

    /// <summary>
    /// Reset stores 1. Otherwise the value goes up by one to a cap of 10, and before any write it
    /// reads as 0.
    /// </summary>
    public void SetCurrentWeek(bool reset = false)
    {
        if (reset)
        {
            PlayerPrefs.SetInt("CurrentWeek", 1);
        }
        else
        {
            int week = GetCurrentWeek();
            if (week < 10)
            {
                week++;
                PlayerPrefs.SetInt("CurrentWeek", week);
            }
        }
    }

    public int GetItemWeekyQuest()
    {
        return PlayerPrefs.GetInt("ItemWeekyQuest", 0);
    }

    /// <summary>
    /// A value of 0 clears the count, and any other value, negative included, is added to it.
    /// </summary>
    public void SetItemWeekyQuest(int value)
    {
        if (value != 0)
        {
            int count = GetItemWeekyQuest();
            count += value;
            PlayerPrefs.SetInt("ItemWeekyQuest", count);
        }
        else
        {
            PlayerPrefs.SetInt("ItemWeekyQuest", 0);
        }
    }

    //Ticket Miniship
    public int GetTicketMiniship()
    {
        return ReadCode("TicketMiniship");
    }

    /// <summary>
    /// Uses the same encoded storage as the chests, so TicketMiniship must only be written through
    /// WriteCode.
    /// </summary>
    public void SetTicketMiniship(int value)
    {
        int count = ReadCode("TicketMiniship") + value;
        WriteCode(count, "TicketMiniship");
    }

    public int GetMiniShip(int miniShip)
    {
        return PlayerPrefs.GetInt("MiniShip" + miniShip.ToString(), 0);
    }

    public void SetMiniShip(int miniShip)
    {
        PlayerPrefs.SetInt("MiniShip" + miniShip.ToString(), 1);
    }

    public int GetPowerMiniShip(int miniShip)
    {
        return PlayerPrefs.GetInt("PowerMiniShip" + miniShip.ToString(), 0);
    }

    /// <summary>
    /// Each call raises the stored power by one, starting from 0.
    /// </summary>
    public void SetPowerMiniShip(int miniShip)
    {
        int power = GetPowerMiniShip(miniShip) + 1;
        PlayerPrefs.SetInt("PowerMiniShip" + miniShip.ToString(), power);
    }

    #endregion

    /// <summary>
    /// With no saved deadline, ReadTimestamp returns now, so the countdown is zero and a new period
    /// starts at once.
    /// </summary>
    public void UpdateTimeWeekyQuest()
    {
        timeRemainQuest = ReadTimestamp("TimeWeekyQuest", Singleton<TimeFromToGoogle>.Instance.Now().AddSeconds(0));
        countDownWeekyQuest = timeRemainQuest - Singleton<TimeFromToGoogle>.Instance.Now();
        // However long ago the deadline passed, one call starts only one new period and moves the
        // week counter once.
        if (countDownWeekyQuest.TotalSeconds <= 0)
        {
            timeRemainQuest = Singleton<TimeFromToGoogle>.Instance.Now().AddSeconds(timeResetWeek);
            WriteTimestamp("TimeWeekyQuest", timeRemainQuest);

            SetCurrentWeekyQuest(true);

            WriteTimestamp("TimeWaittingQuest", Singleton<TimeFromToGoogle>.Instance.Now().AddSeconds(0));

            if (vip >= 12)
            {
                WriteTimestamp("CountDownWeekyQuest", Singleton<TimeFromToGoogle>.Instance.Now().AddSeconds(0));
            }
            else
            {
                // The quest number was just reset to 1, so this reads timeCooldownQuest[0], which
                // is 0.
                WriteTimestamp("CountDownWeekyQuest", Singleton<TimeFromToGoogle>.Instance.Now().AddSeconds(timeCooldownQuest[GetCurrentWeekyQuest()-1]));
            }

            // The week counter goes from 1 to 10 and then wraps to 1. The item count is cleared
            // after it.
            if (GetCurrentWeek() == 10)
            {
                SetCurrentWeek(true);
                Debug.Log("Reset Week");
            }
            else
            {
                SetCurrentWeek();
                Debug.Log("Next Week");
            }

            SetItemWeekyQuest(0);
        }
    }

    public void SetWaitingQuest(int value)
    {
        PlayerPrefs.SetInt("WaitingQuest", value);
    }

    public int GetWaittingQuest()
    {
        return PlayerPrefs.GetInt("WaitingQuest", 0);
    }

    /// <summary>
    /// Read DateTime from PlayerPrefs
    /// </summary>
    public DateTime ReadTimestamp(string key, DateTime defaultValue)
    {
        // The string holds DateTime.ToBinary output, which keeps the Kind as well. A missing key
        // reads as 0 and returns defaultValue, and a non-numeric string makes Convert.ToInt64
        // throw.
        Int64 longValue = Convert.ToInt64(PlayerPrefs.GetString(key, "0"));

        if (longValue == 0)
            return defaultValue;

        return DateTime.FromBinary(longValue);
    }

    /// <summary>
    /// Write DateTime to PlayerPrefs
    /// </summary>
    public void WriteTimestamp(string key, DateTime time)
    {
        PlayerPrefs.SetString(key, time.ToBinary().ToString());
    }

    public int GetCountShowSub(int type)
    {
        return PlayerPrefs.GetInt("CountShowSub" + type.ToString(), 0);
    }

    public void SetCountShowSub(int type, int value)
    {
        PlayerPrefs.SetInt("CountShowSub" + type.ToString(), value);
    }

    #region Track_Ads

    /// <summary>
    /// Each ad counter is read, raised by one and written back. The matching get methods default to
    /// 0.
    /// </summary>
    public void SetCountVideoReward()
    {
        int countVideo = GetCountVideoReward() + 1;
        PlayerPrefs.SetInt("CountViewRewardedVideo", countVideo);
    }

    public int GetCountVideoReward()
    {
        return PlayerPrefs.GetInt("CountViewRewardedVideo", 0);
    }

    public void SetCountClickVideoReward()
    {
        int countClick = GetCountClickVideoReward() + 1;
        PlayerPrefs.SetInt("CountClickRewardedVideo", countClick);
    }

    public int GetCountClickVideoReward()
    {
        return PlayerPrefs.GetInt("CountClickRewardedVideo", 0);
    }

    public void SetOpenVideoReward()
    {
        int countOpen = GetOpenVideoReward() + 1;
        PlayerPrefs.SetInt("CountOpenRewardedVideo", countOpen);
    }

    public int GetOpenVideoReward()
    {
        return PlayerPrefs.GetInt("CountOpenRewardedVideo", 0);
    }
    #endregion
}
