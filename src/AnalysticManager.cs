/*
 * Reports player statistics and gameplay actions to Firebase Analytics. Start begins an
 * asynchronous Firebase dependency check and repair, and when the result is Available the
 * continuation only raises the initFirebase flag. The next Update clears the flag and pushes a
 * batch of user properties: level, bucketed crystal and gold, combat power, pieces, VIP and days
 * since a fixed start date. Those property setters read PlayerPrefs or ItemManager and send their
 * values through SetPropertieUser, which catches and logs exceptions. The other public methods are
 * one-shot event loggers that callers invoke directly, each building an event name and zero or
 * more parameters.
 */
using System;
using Firebase.Analytics;
using UnityEngine;
using Firebase;

public class AnalysticManager : Singleton<AnalysticManager>
{ 
    FirebaseAnalytics mFirebaseAnalytics;
    /// <summary>
    /// Written by the dependency-check continuation and read in Update; it carries the "Firebase
    /// ready" signal from the task into the frame loop, where it is consumed.
    /// </summary>
    private bool initFirebase;
   
    /// <summary>
    /// Only starts the dependency check and returns; the user-property batch waits until Update
    /// sees the flag.
    /// </summary>
    void Start()
    {
        // ContinueWith without a scheduler runs the lambda on a thread-pool thread, so the lambda
        // only writes a bool and leaves the Unity-facing work to Update on the main thread.
        FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task =>
        {
            // Any status other than Available leaves initFirebase false, so the user-property
            // batch is not sent and only an error is logged.
            var dependencyStatus = task.Result;
            if (dependencyStatus == DependencyStatus.Available)
                {
                 initFirebase = true;

            }

                
            else
            {
                Debug.LogError(String.Format(
                    "Could not resolve all Firebase dependencies: {0}", dependencyStatus));
            }
        });
    }   
  
    /// <summary>
    /// Runs every frame but does nothing until the flag has been raised.
    /// </summary>
    void Update()
    {
        if (initFirebase)
        {
            // Clearing the flag before the calls means the batch runs once per raise, not on every
            // following frame.
            initFirebase = false;
            SetLevelProperties ();
            SetCrystalProperties ();
            SetGoldProperties ();
            SetCpProperties ();
            SetPiecePropertie ();
            SetVIPProperties ();
            DaylastPlay ();
        }
    }
    #region UserPropertie
    /// <summary>
    /// Reports the stored level only when it lies in 1..SyncDataUtil.MAX_LEVEL; a missing key gives
    /// the default 0, which is skipped, so no Level property is set.
    /// </summary>
    public void SetLevelProperties()
    {
        int level = PlayerPrefs.GetInt("Level", 0);
        if (level <= SyncDataUtil.MAX_LEVEL && level > 0)
        {
            SetPropertieUser("Level", level.ToString());
        }
    }
    /// <summary>
    /// Rounds the crystal total down to its leading digit so the property has few distinct values:
    /// 7 stays 7, 47 becomes 40, 347 becomes 300, 4821 becomes 4000, anything from 10000 up is
    /// capped at 10000, and negatives become 0.
    /// </summary>
    public void SetCrystalProperties()
    {
        int crystal = PlayerPrefs.GetInt("TotalCrystal", 0);
        if (crystal < 0)
        {
            crystal = 0;
        }
        else if (crystal < 10)
        {
        }
        else {
            if (crystal < 100 && crystal >= 10) { 
                // Integer division drops the remainder, e.g. 47 / 10 * 10 = 40.
                crystal =(crystal / 10) * 10; 
            } else if (crystal >= 100 && crystal < 1000) {
                crystal = (crystal / 100) * 100;
            } else if (crystal >= 1000 && crystal < 10000) {
                crystal = (crystal / 1000) * 1000;
            } else {
                crystal =  10000;
            }
        }
        SetPropertieUser("Crystal", crystal.ToString());
    }
    /// <summary>
    /// Same bucketing as crystals, but applied to thousands of gold: 56789 gold gives 56 after the
    /// division and then 50; 9999 gold gives 9, which is kept as is.
    /// </summary>
    public void SetGoldProperties()
    {
        int gold = PlayerPrefs.GetInt("Gold", 0);
        // Integer division truncates toward zero, so any amount from 0 to 999 gold reports 0.
        gold = gold/1000;
        if (gold < 0)
        {
            gold = 0;
        }
        else if (gold < 10)
        {
        }
        else {
            if (gold < 100 && gold >= 10) {
                gold = (gold / 10) * 10;
            } else if (gold >= 100 && gold < 1000) {
                gold = (gold / 100) * 100;
            } else if (gold >= 1000 && gold < 10000) {
                gold = (gold / 1000) * 1000;
            } else {
                gold =  10000;
            }
        }
        SetPropertieUser("Gold", gold.ToString());
    }
    /// <summary>
    /// Combat power is reported in thousands with no bucketing; GetInt without a default yields 0
    /// for a missing key, and 12999 reports 12.
    /// </summary>
    public void SetCpProperties()
    {
        int cp = PlayerPrefs.GetInt("CombatPower");
        cp = cp / 1000;
        SetPropertieUser("CP", cp.ToString());
    }
    public void SetPiecePropertie()
    {
        // Reads the piece count from ItemManager.Instance at call time; this call is outside
        // SetPropertieUser's try/catch, so an exception here would also skip the VIP and
        // DayLastPlay properties in the Update batch.
        int piece = ItemManager.Instance.GetPiece();
        SetPropertieUser("Piece", piece.ToString());
    }
    public void SetVIPProperties()
    {
        int vip = PlayerPrefs.GetInt("Vip",0);
        SetPropertieUser("Vip", vip.ToString());
    }
    /// <summary>
    /// Sends the caller's day value as is, with no range check or bucketing.
    /// </summary>
    public void SetDayTotalPlayPropertie(int day)
    {
        SetPropertieUser("DayTotalPlay", day.ToString());
    }
    public void SetListSpaceShipProperties(long listShip)
    {
        try
        {
            SetPropertieUser("SpaceShip", listShip.ToString());
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }
    /// <summary>
    /// Whole days from a fixed start date to the device's local current time; the int cast
    /// truncates, so 45.9 days reports 45.
    /// </summary>
    public void DaylastPlay()
    {
        TimeSpan time = new TimeSpan();
        DateTime StartDayGame = new DateTime (2018, 6, 1); 
        time = DateTime.Now - StartDayGame;
        SetPropertieUser("DayLastPlay", ((int)time.TotalDays).ToString());
    }
    /// <summary>
    /// Single route for user properties: an exception from SetUserProperty is caught and only its
    /// message logged, so one failing property does not stop the rest of the Update batch.
    /// </summary>
    private void SetPropertieUser(string key, string value)
    {
        try
        {
            FirebaseAnalytics.SetUserProperty(key, value);
        }
        catch (Exception e) 
        {
            Debug.Log(e.Message);
        }
    }
    #endregion
    #region EventTracking
    /// <summary>
    /// The event loggers from here on call FirebaseAnalytics directly, without the try/catch used
    /// for user properties, so any exception reaches the caller.
    /// </summary>
    public void LogIdFacebook(string id)
    {
        FirebaseAnalytics.LogEvent("IdFacebook" , "id", id);
    }
    /// <summary>
    /// Logs a mode-specific win event whose name contains the enum name, e.g.
    /// "Campaign_NORMAL_Win", with Level and LastSpaceShip parameters; NORMAL mode can add one
    /// milestone event.
    /// </summary>
    public void WinCamPaign(LevelCaimpaign _mode , int _levelCamPaign, int lastSpaceShip)
    {
        Parameter[] parameters = new Parameter[]
{
    new Parameter ("Level", _levelCamPaign),
    new Parameter ("LastSpaceShip", lastSpaceShip)
};
        FirebaseAnalytics.LogEvent("Campaign_" + _mode + "_Win", parameters);
        if(_mode == LevelCaimpaign.NORMAL)
        {
            // Milestones fire only at levels 5, 10, 15 and 20: level 10 adds
            // "Campaign_Level_Pass10", while level 12 adds nothing.
            if (_levelCamPaign == 5 || _levelCamPaign == 10 || _levelCamPaign == 15 || _levelCamPaign == 20)
            {
                FirebaseAnalytics.LogEvent("Campaign_Level_Pass" + _levelCamPaign);
            }
        }
    }
    public void LoseCamPaign(LevelCaimpaign _mode, int _levelCamPaign)
    {
        // The mode's enum name is part of the event name, as in the win event, with the level as
        // the only parameter.
        FirebaseAnalytics.LogEvent("Campaign_" + _mode + "_Lose", "Level" , _levelCamPaign);
    }
    public void EndLess(int _wave)
    {
        FirebaseAnalytics.LogEvent("Endless", "Wave", _wave);
    }
    public void WinPVP(TypePvP _typePvP, int _reward)
    {
        // The event name is the PvP type's enum name plus "_Win", so each PvP type gets its own
        // event; LosePVP mirrors this with "_Lose".
        FirebaseAnalytics.LogEvent(_typePvP.ToString() + "_Win", "Reward", _reward);
    }
    public void LosePVP(TypePvP _typePvP, int _reward)
    {
        FirebaseAnalytics.LogEvent(_typePvP.ToString() + "_Lose", "Reward", _reward);
    }
    public void BossMode(TypeBossMode _typeBossMode, int _levelBoss)
    {
        // The boss type is appended with no separator, giving "BossMode" followed by the enum
        // name.
        FirebaseAnalytics.LogEvent("BossMode" + _typeBossMode.ToString(), "Level", _levelBoss);
    }
    public void PlayModePVP2(int _CP)
    {
        Debug.Log("PlayModePVP2 with CP ===== " +_CP);
        FirebaseAnalytics.LogEvent("PlayModePVP2", "CP", _CP);
    }
    public void PlayModePVP4(int _CP)
    {
        FirebaseAnalytics.LogEvent("PlayModePVP4", "CP", _CP);
    }
    public void PlayMode(ModePlay _mode)
    {
        // Unlike the methods above, the mode's enum name goes into a string parameter and the
        // event name stays fixed.
        FirebaseAnalytics.LogEvent("PlayMode", "Mode", _mode.ToString());
    }
    public void DailyGift(int _day)
    {
        FirebaseAnalytics.LogEvent("DailyGift", "Day", _day);
    }
    public void DailyTask(int _taskId)
    {
        FirebaseAnalytics.LogEvent("DailyTask", "Taskid", _taskId);
    }
    public void DailyTaskCombo(int Combo)
    {
        FirebaseAnalytics.LogEvent("DailyTaskCombo", "Combo", Combo);
    }
    public void Achievement(string _type, int _time)
    {
        Parameter[] parameters = new Parameter[]
        {
            new Parameter ("Type", _type),
            new Parameter ("Time", _time)
        };
        FirebaseAnalytics.LogEvent("Achievement", parameters);
    }
    public void EndLessReWard(int _waveTarget)
    {
        FirebaseAnalytics.LogEvent("Endless_Reward", "Wave", _waveTarget);
    }
    public void TournamentClaim(int _top)
    {
        FirebaseAnalytics.LogEvent("Tournament_Claim", "Top", _top);
    }
    /// <summary>
    /// Logs two events: a fixed-name one with the ship's integer value as a parameter, and one
    /// whose name embeds that value, e.g. a ship type with value 3 gives "Ship_Unlock3";
    /// ShipBuyNoCash does the same with a different first event.
    /// </summary>
    public void ShipBuy(ShipType _shipType)
    {
        FirebaseAnalytics.LogEvent("Ship_Buy", "Ship", (int)_shipType);
        FirebaseAnalytics.LogEvent("Ship_Unlock" + (int)_shipType);
    }
    public void ShipBuyNoCash(ShipType _shipType)
    {
            FirebaseAnalytics.LogEvent("Ship_BuyNoCash", "Ship", (int)_shipType);
        FirebaseAnalytics.LogEvent("Ship_Unlock" + (int)_shipType);
    }
    /// <summary>
    /// The event name embeds the ship's integer value, and the count goes into a parameter called
    /// "Ship".
    /// </summary>
    public void UpdateShipLimit(ShipType _shipType, int _time)
    {
        FirebaseAnalytics.LogEvent("Ship_Update_Limit" + (int)_shipType, "Ship", _time);
    }
    public void UpdateShipPower(ShipType _shipType, int _time)
    {
        FirebaseAnalytics.LogEvent("Ship_Upgrade_Power" + (int)_shipType, "Ship", _time);
    }
    public void BuySkin(ShipType _shipType, int _typeSkin)
    {
        FirebaseAnalytics.LogEvent("Ship_Skin_Buy" + (int)_shipType, "Type", _typeSkin);
    }
    public void IAP(string _sku)
    {
        FirebaseAnalytics.LogEvent("InappGame", "sku", _sku);
    }
    public void IapTimes(string _sku, int _times)
    {
        Parameter[] parameters = new Parameter[]
        {
            new Parameter("Sku", _sku),
            new Parameter("Times", _times)
        };
        FirebaseAnalytics.LogEvent("InappGameTimes",parameters);

    }

    public void Spin(int type)
    {
        FirebaseAnalytics.LogEvent("Spin", "Type", type);
    }
    public void ChestEpicOpen()
    {
        // The parameter is a constant 0 and the event name carries the information;
        // ChestNormalOpen and FacebookLogin follow the same pattern.
        FirebaseAnalytics.LogEvent("Chest_Epic_Open", "Nothing", 0);
    }
    public void CollectEpicChest(CollectChest _collectChest)
    {
        FirebaseAnalytics.LogEvent("Chest_Epic_Collect", "Where", _collectChest.ToString());
    }
    public void CollectNormalChest(CollectChest _collectChest)
    {
        FirebaseAnalytics.LogEvent("Chest_Normal_Collect", "Where", _collectChest.ToString());
    }

    public void ChestNormalOpen()
    {
        FirebaseAnalytics.LogEvent("Chest_Normal_Open", "Nothing", 0);
    }
    public void SubMenuAction(int _position)
    {
        FirebaseAnalytics.LogEvent("SubMenu_Action", "Where",_position);
    }
    public void FacebookLogin()
    {
        FirebaseAnalytics.LogEvent("FaceBook_Login", "Noting", 0);
    }
    public void FriendClaim(int countFr)
    {
        FirebaseAnalytics.LogEvent("Friend_Claim", "value", countFr);
    }
    public void VideoWatching(string _where)
    {
        FirebaseAnalytics.LogEvent("Video_Watching", "Where", _where);
    }
    /// <summary>
    /// Both parameters are always sent; when the caller omits _mode it defaults to the empty
    /// string.
    /// </summary>
    public void CustomItem(string _Type, string _mode = "")
    {
        Parameter[] parameters = new Parameter[]
       {
            new Parameter ("Type", _Type.ToString()),
            new Parameter ("Mode", _mode)
       };
        FirebaseAnalytics.LogEvent("CustomItem", parameters);
    }
    public void VipGet(int _vip)
    {
        // Two events per VIP level: a fixed "Vip_Get" with the level as a parameter, and a
        // per-level name such as "Vip_Get5" for level 5.
        FirebaseAnalytics.LogEvent("Vip_Get", "Vip", _vip);
        FirebaseAnalytics.LogEvent("Vip_Get" + _vip);
    }
    public void UnlockCard(int _type, string _typeCard)
    {
        FirebaseAnalytics.LogEvent("Card_Unlock_" + _typeCard , "type", _type);
    }
    public void CollectGold(CollectGold collectGold, int value)
    {
        Parameter[] parameters = new Parameter[]
        {
            new Parameter ("Chanel", collectGold.ToString()),
            new Parameter ("Value",value)
        };
        FirebaseAnalytics.LogEvent("Earn_Gold", parameters);
    }
    public void SpendGold(SpendGold spendGold, int value)
    {
        Parameter[] parameters = new Parameter[]
        {
            new Parameter ("Chanel", spendGold.ToString()),
            new Parameter ("Value",value)
        };
        FirebaseAnalytics.LogEvent("Spend_Gold", parameters);
    }
    /// <summary>
    /// The event name is whatever the caller passes as pvpMode, so the caller chooses which event
    /// these filter parameters are counted under.
    /// </summary>
    public void PVPRoomMatchEvent(string pvpMode, int startFindRoomFilter, int numberFind)
    {
        Parameter[] parameters = new Parameter[]
         {
            new Parameter("StartFilter", startFindRoomFilter),
            new Parameter("FindQuality", numberFind)
         };
        FirebaseAnalytics.LogEvent(pvpMode, parameters);
    }

    public void CollectCrystal(CollectCrystal collectCrystal, int value)
    {
        Parameter[] parameters = new Parameter[]
        {
            new Parameter ("Chanel", collectCrystal.ToString()),
            new Parameter ("Value",value)
        };
        FirebaseAnalytics.LogEvent("Earn_Crystal", parameters);
    }
    public void SpendCrystal(SpendCrystal spendCrystal, int value)
    {
        Parameter[] parameters = new Parameter[]
        {
            new Parameter ("Chanel", spendCrystal.ToString()),
            new Parameter ("Value",value)
        };
        FirebaseAnalytics.LogEvent("Spend_Crystal", parameters);
    }

    public void PlayEvent(int Level)
    {
        FirebaseAnalytics.LogEvent("PlayEvent", "Level", Level);
    }
    public void CollectAwardEvent(int task)
    {
        FirebaseAnalytics.LogEvent("AwardEvent", "type", task);
    }
    public void PopupShow(string sku)
    {
        Debug.Log(sku);
        FirebaseAnalytics.LogEvent("PopupShow", "Sku", sku);
    }
    /// <summary>
    /// The event name is fixed; level and turn are sent as parameters.
    /// </summary>
    public void FirstTimeLevelWin(int level, int turn)
    {
        Parameter[] parameters = new Parameter[]
        {
            new Parameter("Level", level),
            new Parameter("Turn", turn)
        };
        FirebaseAnalytics.LogEvent("LevelFirstWin_Medium",parameters);
    }
    public void FirstIap(string sku)
    {
        FirebaseAnalytics.LogEvent("FirstIAP", "SKU", sku);
    }
    public void PvP2Differrence(int type, int differrence)
    {
        Parameter[] parameters = new Parameter[]
        {
            new Parameter("type", type),
              new Parameter("differrence", differrence)
        };
        FirebaseAnalytics.LogEvent("PvP2Type", parameters);
    }

    public void WinSpecial(int level)
    {
        FirebaseAnalytics.LogEvent("WinMission", "level", level);
    }
    public void LoseSpecial(int level)
    {
        FirebaseAnalytics.LogEvent("LoseMission", "level", level);
    }
	/// <summary>
	/// Each of the following six methods logs only an event name, with no parameters.
	/// </summary>
	public void ShowSaveMe ()
	{
		FirebaseAnalytics.LogEvent ("ShowSaveMe");
	}

	public void ClickSaveMe ()
	{
		FirebaseAnalytics.LogEvent ("ClickSaveMe");
	}

	public void ShowDoubleGold ()
	{
		FirebaseAnalytics.LogEvent ("ShowDoubleGold");
	}

	public void ClickDoubleGold  ()
	{
		FirebaseAnalytics.LogEvent ("ClickDoubleGold");
	}

	public void ShowBonus  ()
	{
		FirebaseAnalytics.LogEvent ("ShowBonus");
	}

	public void ClickBonus ()
	{
		FirebaseAnalytics.LogEvent ("ClickBonus");
	}

	public void Email(string email)
	{
		FirebaseAnalytics.LogEvent ("Email", "email", email);
	}

	public void CollectTicket(int _count, string _where)
	{
		Parameter[] parameters = new Parameter[]
		{
			new Parameter ("Count", _count),
			new Parameter ("Where", _where)
		};
		FirebaseAnalytics.LogEvent ("CollectTicket", parameters);
	}
    public void BuyMiniShip(int type, int typeCurrency, int level)
    {
        Parameter[] parameters = new Parameter[]
        {
            new Parameter("Type", type),
            new Parameter("Currency", typeCurrency),
            new Parameter ("Level", level)
        };
        FirebaseAnalytics.LogEvent("BuyMiniShip", parameters);
    }
    public void DoneQuest(int type)
    {
        FirebaseAnalytics.LogEvent("Quest", "quest", type);
    }
    /// <summary>
    /// Carries the same fields as BuyMiniShip plus Times, logged under "UpgradeMiniShip" rather
    /// than the method's own name.
    /// </summary>
    public void UpdateMiniShip(int type, int times, int typeCurrency, int level)
    {
        Parameter[] parameters = new Parameter[]
        {
            new Parameter("Type", type),
            new Parameter("Times", times),
            new  Parameter("Currency", typeCurrency),
            new Parameter("Level", level)

        };
        FirebaseAnalytics.LogEvent("UpgradeMiniShip", parameters);
    }

    public void IapX2Gold(string sku)
    {
        FirebaseAnalytics.LogEvent("IapX2Gold", "Sku", sku);
    }

    public void IapX2Crystal(string sku)
    {
        FirebaseAnalytics.LogEvent("IapX2Crystal", "Sku", sku);
    }

    public void PlayCampaignType(int level, int type)
    {
        Parameter[] parameters = new Parameter[]
        {
              new Parameter("Level", level),
              new Parameter("Type", type),
        };
        FirebaseAnalytics.LogEvent("PlayCampaignType", parameters);
    }

    public void UseSpaceshipWinCampaign(int level, int typeSpaceship)
    {
        Parameter[] parameters = new Parameter[]
        {
              new Parameter("Level", level),
              new Parameter("TypeShip", typeSpaceship),
        };
        FirebaseAnalytics.LogEvent("SpaceshipWinCampaign", parameters);
    }

    public void UseSpaceshipLoseCampaign(int level, int typeSpaceship)
    {
        Parameter[] parameters = new Parameter[]
        {
              new Parameter("Level", level),
              new Parameter("TypeShip", typeSpaceship),
        };
        FirebaseAnalytics.LogEvent("SpaceshipLoseCampaign", parameters);
    }

    /// <summary>
    /// The Pvp2 and Pvp4 join methods share one parameter layout; the Failed variants leave out
    /// Differrence.
    /// </summary>
    public void JoinPvp2Success(int rank, int differrence, int timeWait, int typeReward)
    {
        Parameter[] parameters = new Parameter[]
        {
              new Parameter("Rank", rank),
              new Parameter("Differrence", differrence),
              new Parameter("TimeWait", timeWait),
              new Parameter("TypeReward", typeReward),
        };
        FirebaseAnalytics.LogEvent("JoinPvp2Success", parameters);
    }

    public void JoinPvp4Success(int rank, int differrence, int timeWait, int typeReward)
    {
        Parameter[] parameters = new Parameter[]
        {
              new Parameter("Rank", rank),
              new Parameter("Differrence", differrence),
              new Parameter("TimeWait", timeWait),
              new Parameter("TypeReward", typeReward),
        };
        FirebaseAnalytics.LogEvent("JoinPvp4Success", parameters);
    }

    public void JoinPvp2Failed(int rank, int timeWait, int typeReward)
    {
        Parameter[] parameters = new Parameter[]
        {
              new Parameter("Rank", rank),
              new Parameter("TimeWait", timeWait),
              new Parameter("TypeReward", typeReward),
        };
        FirebaseAnalytics.LogEvent("JoinPvp2Failed", parameters);
    }

    public void JoinPvp4Failed(int rank, int timeWait, int typeReward)
    {
        Parameter[] parameters = new Parameter[]
        {
              new Parameter("Rank", rank),
              new Parameter("TimeWait", timeWait),
              new Parameter("TypeReward", typeReward),
        };
        FirebaseAnalytics.LogEvent("JoinPvp4Failed", parameters);
    }

    /// <summary>
    /// All four values go into one event; typePvP and error are free text supplied by the caller.
    /// </summary>
    public void TrackingEventPvPDissconected(int wave, int timePlay,string typePvP, string error)
    {
        Parameter[] parameters = new Parameter[]
        {
            new Parameter("Wave", wave),
            new Parameter("TimePlay", timePlay),
            new Parameter("TypePvP", typePvP),
            new Parameter("Error", error)
        };
        FirebaseAnalytics.LogEvent("TrackingEventPvPDissconected", parameters);

    }

    /// <summary>
    /// An empty parameter array is passed, so the event is logged with its name only.
    /// </summary>
    public void TournamentChecking()
    {
        Parameter[] parameters = new Parameter[]
        {
         
        };
        FirebaseAnalytics.LogEvent("TournamentChecking", parameters);

    }

    #endregion
}
