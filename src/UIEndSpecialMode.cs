/*
 * Shows the result panel for a special-mode mission and grants its reward on a win. On start it
 * wires the three buttons and sets the mission label and ship sprite from ItemManager's static
 * level and skin state. On a win it looks up a reward amount by level and passes it to one of four
 * ShowReward helpers, which display it through UIRewardAll and credit it to the player. A first
 * win uses the first-clear tables and marks the level passed, so later wins use the repeat tables,
 * which pay gold. On a loss it only sets the award icon, and disabling the panel hides the shared
 * dark background and floating ads.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using TordeFen;

public class UIEndSpecialMode : MonoBehaviour
{
	public Text txtTitle;
	public Text txtMission;
	public Button btnHome;
	public Button btnNext;
	public Button btnReplay;
	public Text txtTime;
	public Text txtAward;
	public Image imgAward;
	public Sprite sprGold, sprCrystal, sprNormal, sprEpic;
	public GameObject lightDead;
	public GameObject lightStar;
	public TimeController timeController;
	public Image imgShip;
	public Image imgDarkShip;
	public List<Sprite> sprShip;
	public List<Sprite> sprShipSkin1;
	public List<Sprite> sprShipSkin2;
	public List<Sprite> sprShipSkin3;
	public List<Sprite> sprShipSkin4;
	public List<Sprite> sprShipSkin5;
	public List<Sprite> sprShipSkin6;
	public List<Sprite> sprShipSkin7;
	public List<Sprite> sprShipSkin8;

	/// <summary>
	/// Amount for the current win; it must be set before any ShowReward helper runs, because each
	/// helper reads it.
	/// </summary>
	int valueReward;
	/// <summary>
	/// First-clear rewards for normal special levels, indexed by levelSpecial - 1, so levels 1 to
	/// 10 use the ten slots. Entries above 5 are gold amounts and small ones are counts; the switch
	/// in Start picks the helper that pays each one.
	/// </summary>
	int[] rewardList = {2000,3000, 4000,1,1,2,2,1,3,2};
	/// <summary>
	/// Repeat-win rewards for normal special levels, always paid as gold, with the same indexing.
	/// </summary>
	int[] rewardList2 = {150,210,270,330,390,450,510,540,570,600};


	/// <summary>
	/// First-clear rewards for skin special levels, indexed like rewardList.
	/// </summary>
	int[] rewardListSkin = {3000,4000,1,1,2,2,1,3,2,3};
	/// <summary>
	/// Repeat-win gold for skin special levels, indexed like rewardList.
	/// </summary>
	int[] rewardListSkin2 = {220,310,400,490,580,670,760,810,850,900};


	void Start()
	{
		btnHome.onClick.AddListener(ClickHome);
		btnNext.onClick.AddListener(ClickNext);
		btnReplay.onClick.AddListener(ClickReplay);
		UIGameplay.instance.bgDark.SetActive(true);
		// Skin missions get the SS label and stop SpawnEnemyBomb's action; other missions get the
		// S label.
		if (ItemManager.isSpecialSkin) {
			txtMission.text = "Mission SS" + ItemManager.levelSpecial;
			SpawnEnemyBomb.instance.StopAction ();
		} else
			txtMission.text = "Mission S" + ItemManager.levelSpecial;
		txtTime.text = timeController.timebonus + "";
		CheckSpriteShip();	
		if (GameManager.Instance.isWinSpecialMode) {
			lightStar.SetActive (true);
			txtTitle.text = Localization.LocalizationManager.Instance.GetLocalizedValue (LocalizationKey.popup_victory);
			if (ItemManager.isSpecialSkin) {
				// A result of 0 means this skin level has not been cleared, so the first-clear
				// table applies. Example: an uncleared level 4 gives rewardListSkin[3] = 1, paid
				// as one crystal; after it is cleared, a win at level 4 gives rewardListSkin2[3] =
				// 490 gold.
				if (ItemManager.Instance.GetPassSkinSpecial (ItemManager.levelSpecial) == 0) {
					valueReward = rewardListSkin [ItemManager.levelSpecial - 1];
					AnalysticManager.Instance.WinSpecial (ItemManager.levelSpecial);
					switch (ItemManager.levelSpecial) {
					case 1:
						ShowRewardGold ();
						break;
					case 2:
						ShowRewardGold ();
						break;
					case 3:
						ShowRewardNormal ();
						break;
					case 4:
						ShowRewardCrystal ();
						break;
					case 5:
						ShowRewardNormal ();
						break;
					case 6:
						ShowRewardCrystal ();
						break;
					case 7:
						ShowRewardEpic ();
						break;
					case 8:
						ShowRewardCrystal ();
						break;
					case 9:
						ShowRewardEpic ();
						break;
					case 10:
						ShowRewardEpic ();
						break;
					}
					// The level is marked after rewarding, so the next win here takes the repeat
					// branch.
					ItemManager.Instance.SetPassSkinSpecial (ItemManager.levelSpecial);
				} else {
					valueReward = rewardListSkin2 [ItemManager.levelSpecial - 1];
					ShowRewardGold ();
				}

				// Amounts above 5 print as plain numbers and counts print with an x, so 3000 shows
				// as 3000 and 2 shows as x2.
				if (valueReward > 5) {
					txtAward.text = valueReward + "";
				} else {
					txtAward.text = "x" + valueReward;
				}

			} else {
				// Same pattern for normal levels. Example: an uncleared level 8 gives
				// rewardList[7] = 2 epic chests, and a later win gives rewardList2[7] = 540 gold.
				if (ItemManager.Instance.GetPassLevelSpecial (ItemManager.levelSpecial) == 0) {
					valueReward = rewardList [ItemManager.levelSpecial - 1];
					AnalysticManager.Instance.WinSpecial (ItemManager.levelSpecial);
					switch (ItemManager.levelSpecial) {
					case 1:
						ShowRewardGold ();
						break;
					case 2:
						ShowRewardGold ();
						break;
					case 3:
						ShowRewardGold ();
						break;
					case 4:
						ShowRewardNormal ();
						break;
					case 5:
						ShowRewardCrystal ();
						break;
					case 6:
						ShowRewardNormal ();
						break;
					case 7:
						ShowRewardCrystal ();
						break;
					case 8:
						ShowRewardEpic ();
						break;
					case 9:
						ShowRewardCrystal ();
						break;
					case 10:
						ShowRewardEpic ();
						break;
					}
					// Marking the level passed here sends later wins to the rewardList2 gold
					// branch.
					ItemManager.Instance.SetPassLevelSpecial (ItemManager.levelSpecial);
				} else {
					valueReward = rewardList2 [ItemManager.levelSpecial - 1];
					ShowRewardGold ();
				}
				if (valueReward > 5) {
					txtAward.text = valueReward + "";
				} else {
					txtAward.text = "x" + valueReward;
				}
			}
		} else {
			// No reward is granted and the award reads 0. The icon follows the same level-to-type
			// mapping as the first-clear win branch.
			Debug.Log ("Lose");
			AnalysticManager.Instance.LoseSpecial (ItemManager.levelSpecial);
			lightDead.SetActive (true);	
			txtTitle.text = Localization.LocalizationManager.Instance.GetLocalizedValue (LocalizationKey.txt_defeated);
			txtAward.text = "0";
			if (ItemManager.isSpecialSkin) {
				switch (ItemManager.levelSpecial) {
				case 1:
					imgAward.sprite = sprGold;
					break;
				case 2:
					imgAward.sprite = sprGold;
					break;
				case 3:
					imgAward.sprite = sprNormal;
					break;
				case 4:
					imgAward.sprite = sprCrystal;
					break;
				case 5:
					imgAward.sprite = sprNormal;
					break;
				case 6:
					imgAward.sprite = sprCrystal;
					break;
				case 7:
					imgAward.sprite = sprEpic;
					break;
				case 8:
					imgAward.sprite = sprCrystal;
					break;
				case 9:
					imgAward.sprite = sprEpic;
					break;
				case 10:
					imgAward.sprite = sprEpic;
					break;
				}
			} else {
				switch (ItemManager.levelSpecial) {
				case 1:
					imgAward.sprite = sprGold;
					break;
				case 2:
					imgAward.sprite = sprGold;
					break;
				case 3:
					imgAward.sprite = sprGold;
					break;
				case 4:
					imgAward.sprite = sprNormal;
					break;
				case 5:
					imgAward.sprite = sprCrystal;
					break;
				case 6:
					imgAward.sprite = sprNormal;
					break;
				case 7:
					imgAward.sprite = sprCrystal;
					break;
				case 8:
					imgAward.sprite = sprEpic;
					break;
				case 9:
					imgAward.sprite = sprCrystal;
					break;
				case 10:
					imgAward.sprite = sprEpic;
					break;
				}
			}
		}
	}

	/// <summary>
	/// Skin missions pick the sprite list for the level and index it by that ship's stored skin,
	/// which is 1-based, so skin 1 is element 0. A level outside 1 to 8 matches no case and leaves
	/// the sprites unchanged. Other missions index sprShip by levelSpecial - 1. Both images get the
	/// same sprite and are then resized to it.
	/// </summary>
	void CheckSpriteShip(){
		if (ItemManager.isSpecialSkin) {
			switch (ItemManager.levelSpecial) {
			case 1:
				imgShip.sprite = sprShipSkin1 [ItemManager.indexSkinSpaceship1 - 1];
				imgDarkShip.sprite = sprShipSkin1 [ItemManager.indexSkinSpaceship1 - 1];
				break;
			case 2:
				imgShip.sprite = sprShipSkin2 [ItemManager.indexSkinSpaceship2 - 1];
				imgDarkShip.sprite = sprShipSkin2 [ItemManager.indexSkinSpaceship2 - 1];
				break;
			case 3:
				imgShip.sprite = sprShipSkin3 [ItemManager.indexSkinSpaceship3 - 1];
				imgDarkShip.sprite = sprShipSkin3 [ItemManager.indexSkinSpaceship3 - 1];
				break;
			case 4:
				imgShip.sprite = sprShipSkin4 [ItemManager.indexSkinSpaceship4 - 1];
				imgDarkShip.sprite = sprShipSkin4 [ItemManager.indexSkinSpaceship4 - 1];
				break;
			case 5:
				imgShip.sprite = sprShipSkin5 [ItemManager.indexSkinSpaceship5 - 1];
				imgDarkShip.sprite = sprShipSkin5 [ItemManager.indexSkinSpaceship5 - 1];
				break;
			case 6:
				imgShip.sprite = sprShipSkin6 [ItemManager.indexSkinSpaceship6 - 1];
				imgDarkShip.sprite = sprShipSkin6 [ItemManager.indexSkinSpaceship6 - 1];
				break;
			case 7:
				imgShip.sprite = sprShipSkin7 [ItemManager.indexSkinSpaceship7 - 1];
				imgDarkShip.sprite = sprShipSkin7 [ItemManager.indexSkinSpaceship7 - 1];
				break;
			case 8:
				imgShip.sprite = sprShipSkin8 [ItemManager.indexSkinSpaceship8 - 1];
				imgDarkShip.sprite = sprShipSkin8 [ItemManager.indexSkinSpaceship8 - 1];
				break;
			}
		} else {
			imgShip.sprite = sprShip[ItemManager.levelSpecial - 1];
			imgDarkShip.sprite = sprShip[ItemManager.levelSpecial - 1];
		}
		imgShip.SetNativeSize ();
		imgDarkShip.SetNativeSize ();
	}

	void OnDisable()
	{
		DeactiveAll();
	}

	void DeactiveAll()
	{
		UIGameplay.instance.bgDark.SetActive(false);
		TordeFen.Singleton<CrossAdsManager>.Instance.HideFloatAds();
	}


	void ClickHome()
	{	
		// Skin indices are reloaded before leaving through Home or Next; Replay does not reload
		// them.
		UpdateSkin ();
		UIGameplay.instance.ClickHome();
	}

	void ClickNext()
	{
		UpdateSkin ();
		UIGameplay.instance.ClickNextLevel();
	}

	void ClickReplay()
	{
		UIGameplay.instance.ClickReplayLose();
	}

	/// <summary>
	/// Restores each ship's active skin index from the PlayerPrefs keys SkinActive1 to SkinActive8,
	/// using 0 when a key is missing.
	/// </summary>
	void UpdateSkin(){
		ItemManager.indexSkinSpaceship1 = PlayerPrefs.GetInt ("SkinActive" + 1, 0);
		ItemManager.indexSkinSpaceship2 = PlayerPrefs.GetInt ("SkinActive" + 2, 0);
		ItemManager.indexSkinSpaceship3 = PlayerPrefs.GetInt ("SkinActive" + 3, 0);
		ItemManager.indexSkinSpaceship4 = PlayerPrefs.GetInt ("SkinActive" + 4, 0);
		ItemManager.indexSkinSpaceship5 = PlayerPrefs.GetInt ("SkinActive" + 5, 0);
		ItemManager.indexSkinSpaceship6 = PlayerPrefs.GetInt ("SkinActive" + 6, 0);
		ItemManager.indexSkinSpaceship7 = PlayerPrefs.GetInt ("SkinActive" + 7, 0);
		ItemManager.indexSkinSpaceship8 = PlayerPrefs.GetInt ("SkinActive" + 8, 0);
	}

	/// <summary>
	/// Each ShowReward helper shows valueReward in the reward popup, sets the matching award icon
	/// and credits the same amount to the player, tagged as special mode.
	/// </summary>
	void ShowRewardGold(){
		UIRewardAll.instance.ShowGold (valueReward, false);
		imgAward.sprite = sprGold;
		GoldInapp.Instance.UpdateGold (valueReward, CollectGold.SpecialMode);
	}

	void ShowRewardCrystal(){
		UIRewardAll.instance.ShowCrystal (valueReward, false);
		imgAward.sprite = sprCrystal;
		GoldInapp.Instance.UpdateCrystal (valueReward, CollectCrystal.SpecialMode);
	}

	void ShowRewardNormal(){
		// ShowItem takes parallel arrays of item ids and amounts; here each array holds a single
		// entry.
		int[] id = new int[1];
		int[] value = new int[1];
		id [0] = 24;
		value [0] = valueReward;
		UIRewardAll.instance.ShowItem (id, value, false, false);
		imgAward.sprite = sprNormal;
		ItemManager.Instance.AddNormalChest (valueReward, CollectChest.SpecialMode);
	}

	void ShowRewardEpic(){
		int[] id = new int[1];
		int[] value = new int[1];
		id [0] = 25;
		value [0] = valueReward;
		UIRewardAll.instance.ShowItem (id, value, false, false);
		imgAward.sprite = sprEpic;
		ItemManager.Instance.AddEpicChest (valueReward, CollectChest.SpecialMode);
	}
}
