/*
 * Fills the campaign end-of-level panel and handles the events around it. OnEnable runs on each
 * activation: it writes the difficulty, level, time and gold figures, starts a delayed reveal and,
 * outside the tutorial, asks ShipRecommender for a ship to suggest, with floating ads as the
 * fallback. Start runs once and plays win or defeat music, updates daily quests, achievements and
 * analytics, and offers sharing on a first boss win. isWin must be set before the object is
 * enabled, because both paths read it. OnDisable resets the figures and hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using TordeFen;

public class UIEndgameController : Singleton<UIEndgameController>
{
    public Text txtTime;
    public Text txtGold;
	public Text txtGoldBoss;
	public Text txtTotalGold;
	public Text txtMode;
	public Text txtLevel;
    public GameObject ui;
    public TimeController time;
	public Button btnShare;
	/// <summary>
	/// Selects the victory or defeat path; read by Start, ShowGold, ShowGoldBossKill and the ship
	/// recommender.
	/// </summary>
	public bool isWin;

    void Start()
		{	
			if(isWin)
			{	
				if (GameManager.Instance.firstWinLevelBoss) {
					TordeFen.Singleton<CrossAdsManager>.Instance.HideFloatAds();
					btnShare.gameObject.SetActive (true);
					btnShare.onClick.AddListener(()=>{
						ShareAction();
		        	});
				}
				SoundManager.Instance.PlayMusic(GAMESTATE.MUSIC_VICTORY2,false);

				// The tutorial keeps only the home button, moved into the next button's place, and
				// skips daily quest and achievement counting.
				if(TSingleton<GameContext>.Instance.isTutorial)
				{
					UIGameplay.instance.btnHomeWin.transform.position = UIGameplay.instance.btnNext.transform.position;
					UIGameplay.instance.btnNext.gameObject.SetActive(false);
					UIGameplay.instance.btnReplayWin.gameObject.SetActive(false);
				}
				else
				{	
					DailyQuestManager.UpdateData (1, TypeDailyQuest.CAMPAIN, 2);
					AchivermentManager.timesVictoryCampaign++;
					AchivermentManager.Instance.UpdateData ();
				}	
				UIRewardAll.instance.ShowOnlyAnim(TypeRewardAll.GOLD);
			    AnalysticManager.Instance.UseSpaceshipWinCampaign (GameManager.levelScene, PlayerController.Instance.typeBull + 1);
			}
			else
			{
				SoundManager.Instance.PlayMusic(GAMESTATE.MUSIC_DEFEAT,false);
			    AnalysticManager.Instance.UseSpaceshipLoseCampaign (GameManager.levelScene, PlayerController.Instance.typeBull + 1);
			}
			// Runs for both wins and losses and reports the wave reached.
			DailyQuestManager.UpdateData (SingletonGame<LevelManager>.Instance.GetWave(), TypeDailyQuest.CAMPAIN, 3);
		}
		void ShareAction(){
	 		SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
	 		Share.Instance.ShareScreenshotWithText (" Hey, This is my game progress in Alien Shooter \nhttps://blog.example/game-progress.html");
		}


    void OnEnable()
    {
		UIGameplay.instance.bgDark.SetActive(true);
		// Difficulty 0, 1 and 2 map to the medium, hard and crazy labels; any other value leaves
		// txtMode unchanged.
		switch (GameManager.difficultLevelCampaign) {
		case 0:
			txtMode.text = Localization.LocalizationManager.Instance.GetLocalizedValue (LocalizationKey.btn_medium);
			break;
		case 1:
			txtMode.text = Localization.LocalizationManager.Instance.GetLocalizedValue (LocalizationKey.btn_hard);
			break;
		case 2:
			txtMode.text = Localization.LocalizationManager.Instance.GetLocalizedValue (LocalizationKey.title_crazy_mode);
			break;
		}
		txtLevel.text = Localization.LocalizationManager.Instance.GetLocalizedValue (LocalizationKey.title_level) + " " + GameManager.levelScene;
  		ShowTime();
        ShowGold();
		ShowGoldBossKill();
        ShowGoldTotal();
        StartCoroutine(WaitShowUI());
		if(!TSingleton<GameContext>.Instance.isTutorial)
		{
			ShipType type = TSingleton<ShipRecommender>.Instance.GetRecommendShip(GameManager.levelScene, (GameMode)GameManager.difficultLevelCampaign ,ItemManager.startShip, isWin);
			// NoThing means there is no suggestion, and floating ads then appear only once the
			// saved Level is above 3. Otherwise ads are hidden, the suggestion panel opens and the
			// type is stored in ItemManager.shipRecommend.
			if(type == ShipType.NoThing)
			{	
				if (PlayerPrefs.GetInt("Level") > 3) {
					TordeFen.Singleton<CrossAdsManager>.Instance.ShowFloatAds();
				}
			}
			else{
				TordeFen.Singleton<CrossAdsManager>.Instance.HideFloatAds();
				UIGameplay.instance.uiRecommend.ShowRecommend((int)type);
				ItemManager.shipRecommend = (int)type;
			}
		}
    }

    void OnDisable()
    {
        DeactiveAll();
		TordeFen.Singleton<CrossAdsManager>.Instance.HideFloatAds();
    }

    void DeactiveAll()
    {
        // Resets the figures to 0, so a later enable starts blank until OnEnable fills them again.
        txtTime.text = "0";
     	txtGold.text = "0";
		txtGoldBoss.text = "0";
		txtTotalGold.text = "0";
        ui.SetActive(false);
		UIGameplay.instance.uiRecommend.panelRecommend.SetActive (false);
		UIGameplay.instance.bgDark.SetActive(false);
    }

    void ShowTime()
    {
        txtTime.text = time.timebonus + "";
    }

    void ShowGold()
    {	
		// With the x2Gold flag set, the amount shown is half of goldMake, using integer division.
		// On a won level that is a multiple of 4, the boss bonus shown by ShowGoldBossKill is
		// subtracted, so the two lines add up to the total. Example: goldMake 1000, flag set,
		// level 8 won and vip 2 gives 1000/2 - 20 = 480 here, 20 boss gold and 500 total.
		if (!TSingleton<GameContext>.Instance.isTutorial) {
			DailyQuestManager.UpdateData (GameManager.goldMake, TypeDailyQuest.CAMPAIN, 1);
		}
		if (PlayerPrefs.GetInt ("x2Gold", 0) == 1) {
			if (GameManager.levelScene % 4 == 0&& isWin) {
				if (ItemManager.vip > 3) {
					txtGold.text = "" + (GameManager.goldMake / 2-100);	
				} else {
					txtGold.text = "" + (GameManager.goldMake/2 - 20);
				}
			} else {
				txtGold.text = "" + (GameManager.goldMake / 2);
			}
		}
		else{
			if (GameManager.levelScene % 4 == 0&& isWin) {
				if (ItemManager.vip > 3) {
					txtGold.text = "" + (GameManager.goldMake-100);	
				} else {
					txtGold.text = "" + (GameManager.goldMake - 20);
				}
			} else {
				txtGold.text = "" + (GameManager.goldMake);
			}
		}
    }

	void ShowGoldBossKill(){
		// The bonus is 100 when vip is above 3 and 20 otherwise, and it applies only to won levels
		// divisible by 4.
		if (GameManager.levelScene % 4 == 0 && isWin) {
			if (ItemManager.vip > 3) {
				txtGoldBoss.text = "" + 100;	
			} else {
				txtGoldBoss.text = "" + 20;
			}
		} else {
			txtGoldBoss.text = "0";
		}
	}

	void ShowGoldTotal(){
		// The total does not subtract the boss bonus; with x2Gold set it also triggers
		// GoldDoubleView's X2Gold.
		if (PlayerPrefs.GetInt ("x2Gold", 0) == 1) {
			txtTotalGold.text = "" + (GameManager.goldMake / 2);
			Singleton<GoldDoubleView>.Instance.X2Gold ();
		} else {
			txtTotalGold.text = "" + (GameManager.goldMake);
		}
	}

    IEnumerator WaitShowUI()
    {
        yield return new WaitForSeconds(0.4f);
		// Level 0 keeps the panel hidden. The double-gold offer appears once the saved Level is at
		// least 4 or the difficulty is not 0, and endGameSuccess is set only after the delay.
		if(GameManager.levelScene == 0)
		{
			ui.SetActive(false);
		}
		else
		{
        	ui.SetActive(true);
		}
        if (PlayerPrefs.GetInt("Level", 0) >= 4 || GameManager.difficultLevelCampaign != 0)
        {
            UIGameplay.instance.uiDoubleGold.Show();
        }
		EventBackButton.Instance.endGameSuccess = true;
    }
}
