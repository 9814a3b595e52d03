/*
 * Fills the PvP ranking screen: the player's own badge, stars and points, and a list of rows from
 * a leaderboard request. Start works out the badge tier from the stored RankPoint, wires the
 * buttons and opens the Global tab. Each tab switch goes through ActiveTabPVP, which refreshes the
 * owner panel, marks the chosen button, hides the old rows and asks the request manager for the
 * board. Its callback fills rows from index 0, with SetData on the Global tab or SetData2 on the
 * other, and shows the rank text.
 */
using System.Collections.Generic;
using Localization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using AbiClientLib.Message.Impl;
using AbiClientLib.Data;

public class UIPVPRanking : MonoBehaviour
{
	public Button btnGlobal;
	public Button btnRank;
	public Sprite sprSelect;
	public Sprite sprDeselect;
	public List<Sprite> listSprRank;
	public List<UIPlayerElement> listPlayer;
	public Sprite starLight;
	public Sprite starDark;
	public Text txtCurrentRank;
	public Image imgCurrentRank;
	public GameObject txtLoading;
	public Button btnShare;

	[Header("THIS USER")]
	public Image imgAvatarUser;
	/// <summary>
	/// The avatar sprite set in the scene, kept for the user and for rows with no id.
	/// </summary>
	private Sprite imgAvatarUserSprite;
	public Image imgBadgeUser;
	public Image imgBadgeUserNext;
	public Text txtNameUser;
	public Text txtPointUser;
	public Text txtRankUser;
	public Image progressBarPoint;
	public List<GameObject> listStarUser;
	public List<GameObject> listStarUserNext;

	private PvPRankUser pvpOwnerRank;
	private PvPRankUser pvpOwnerRankNext;
	private Sprite sprAvatarUser;
	private List<PvPRankUser> topUsers;
	private int minPlayer;
	
	private bool isGlobal;
	private PvPBadge current;
	private int badgeTier;

	private void Start()
	{
		btnShare.onClick.AddListener(() => { ClickShare(); });
		// Read before ActiveTabPVP can download the user's own picture into the same Image.
		imgAvatarUserSprite = imgAvatarUser.sprite;
		int level = RoomManager.GetLevelPvP(PlayerPrefs.GetInt("RankPoint", 0));
		// Every three PvP levels make one badge tier, 1-based here: level 1-3 gives 1, level 4-6
		// gives 2. listSprRank is indexed with badgeTier - 1, so it needs one sprite per tier.
		badgeTier = ((level - 1) / 3) + 1;
		switch (badgeTier)
		{
			case 1:
				current = PvPBadge.Bronze;
				txtCurrentRank.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.title_rank_bronze);
				break;
			case 2:
				current = PvPBadge.Silver;
				txtCurrentRank.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.title_rank_silver);
				break;
			case 3:
				current = PvPBadge.Gold;
				txtCurrentRank.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.title_rank_gold);
				break;
			case 4:
				current = PvPBadge.Platinum;
				txtCurrentRank.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.title_rank_platinum);
				break;
			case 5:
				current = PvPBadge.Diamond;
				txtCurrentRank.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.title_rank_diamond);
				break;
		}
		imgCurrentRank.sprite = listSprRank[badgeTier - 1];

		btnGlobal.onClick.AddListener(() => { ClickGlobal(); });
		btnRank.onClick.AddListener(() => { ClickRank(); });

		//init defaut is Global
		ActiveTabPVP(true);
	}
	
	
	private void ClickShare()
	{
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
		// Shares a screenshot with fixed text through the Share singleton.
		Singleton<Share>.Instance.ShareScreenshotWithText(string.Format(" Hey, This is my pvp ranking in Alien Shooter \nhttp://shooter.example/pvp-ranking"));
	}
	
	public void Setimagewithid(Image ava, string id)
	{
		// An empty or null id restores the sprite kept at Start; any other id has its picture
		// downloaded into the given Image.
		if (string.IsNullOrEmpty(id))
		{
			ava.sprite = imgAvatarUserSprite;
		}
		else
		{
			Singleton<FBAvatarDownloader>.Instance.DownloadAvatar(ava, id);
		}
	}

    private void ClickGlobal()
	{
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
		// The click sound plays either way, but a click on the tab already shown does not reload
		// it.
		if (isGlobal)
		{
			return;
		}
        ActiveTabPVP(true);
    }
	
	private void ClickRank()
	{
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
		if (!isGlobal)
		{
			return;
		}
        ActiveTabPVP(false);
    }

	/// <summary>
	/// Builds the player's record from RankPoint, with a 0-based badge cast straight to PvPBadge
	/// and 1-3 stars: level 5 gives badge value 1 and 2 stars.
	/// </summary>
	public static PvPRankUser OwnerRank()
	{
		PvPRankUser pvpOwnerRank = new PvPRankUser();
		pvpOwnerRank.pvpPoint = PlayerPrefs.GetInt("RankPoint", 0);
		int level = RoomManager.GetLevelPvP(pvpOwnerRank.pvpPoint);
		int levelBadge = (level - 1) / 3;
		pvpOwnerRank.stars = ((level - 1) % 3) + 1;
		pvpOwnerRank.badge = (PvPBadge) levelBadge;
		pvpOwnerRank.userId = GAMESTATE.user_id;
		FiBPvPLeaderBoard.GetOrRandomUserId(ref pvpOwnerRank.id);
		return pvpOwnerRank;
	}

	private void SetInfoOwnerRank(bool isGlobal)
	{
		// Each owner star is switched off first, so only the current count shows after the loops
		// below.
		for (int i = 0; i < 3; i++)
		{
			listStarUser[i].SetActive(false);
			listStarUserNext[i].SetActive(false);
		}
		// set info owner
		PvPRankUser pvpOwnerRank = OwnerRank();
		// The avatar is only requested when a user id is known; otherwise the scene sprite stays.
		if (GAMESTATE.user_id != string.Empty)
			Setimagewithid(imgAvatarUser, GAMESTATE.user_id);
		// read point pvp current
		int level = RoomManager.GetLevelPvP(pvpOwnerRank.pvpPoint);
		int levelBadge = (level - 1) / 3;

		//init level
		pvpOwnerRankNext = new PvPRankUser();
		// The preview is the next level, or the top level itself once reached. At the last level of
		// a tier it rolls into the next badge: level 3 leads to level 4, one star on the next sprite.
		int levelNext = Mathf.Min(level + 1, RoomManager.PointDatas.Length - 1);
		int levelBadgeNext = (levelNext - 1) / 3;
		pvpOwnerRankNext.stars = ((levelNext - 1) % 3) + 1;
		pvpOwnerRankNext.badge = (PvPBadge) levelBadgeNext;

		txtNameUser.text = PlayerPrefs.GetString("NameUser", "NoName");
		// The divisor is the point threshold stored for the current level in
		// RoomManager.PointDatas.
		txtPointUser.text = pvpOwnerRank.pvpPoint.ToString() + "/" + RoomManager.PointDatas[level];
		
		// At 0 points the level's threshold is 0 too: the bar is empty, not 0/0.
		progressBarPoint.fillAmount = (float) pvpOwnerRank.pvpPoint / (float) Mathf.Max(1, RoomManager.PointDatas[level]);
		
		if (pvpOwnerRank.pvpPoint > 100000)
		{
			progressBarPoint.fillAmount = 1;
		}

		for (int i = 0; i < pvpOwnerRank.stars; i++)
		{
			listStarUser[i].SetActive(true);
		}

		for (int i = 0; i < pvpOwnerRankNext.stars; i++)
		{
			listStarUserNext[i].SetActive(true);
		}

		// Both sprites use the 0-based badge index, so listSprRank[0] is the first badge.
		imgBadgeUser.sprite = listSprRank[levelBadge];
		imgBadgeUserNext.sprite = listSprRank[levelBadgeNext];
	}

	/// <summary>
	/// Builds the record sent with the leaderboard request. Its badge uses the 1-based tier switch,
	/// so a tier above 5 leaves badge unset by this method.
	/// </summary>
	public PvPRankUser GetUserPvPInfo()
	{
		PvPRankUser result = new PvPRankUser();
		result.nickname = PlayerPrefs.GetString("NameUser", "NoName");
		result.pvpPoint = PlayerPrefs.GetInt("RankPoint", 0);
		FiBPvPLeaderBoard.GetOrRandomUserId(ref result.id);
		int level = RoomManager.GetLevelPvP(result.pvpPoint);
		result.stars = ((level - 1) % 3) + 1;
		int levelBadge = ((level - 1) / 3) + 1;
		switch(levelBadge)
		{
		case 1:
			result.badge = PvPBadge.Bronze;
			break;
		case 2:
			result.badge = PvPBadge.Silver;
			break;
		case 3:
			result.badge = PvPBadge.Gold;
			break;
		case 4:
			result.badge = PvPBadge.Platinum;
			break;
		case 5:
			result.badge = PvPBadge.Diamond;
			break;
		}

		result.userId = GAMESTATE.user_id;
		return result;
	}

    private void SetData(int i, string userId, string nickname, int pvpPoint)
	{
        Debug.Log("SetData userId: " + userId);
        listPlayer[i].txtName.text = string.IsNullOrEmpty(nickname) ? "UnName" : nickname;
        listPlayer[i].txtPointPVP.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.pvp_title_point, pvpPoint);
		
		int level = RoomManager.GetLevelPvP(pvpPoint);
		// The 1-based tier is cast to PvPBadge and matched by name to a sprite. A value matching
		// no case keeps the row's previous rank sprite.
		PvPBadge badge = (PvPBadge) ((((level - 1) / 3) + 1));
		switch(badge)
		{
		case PvPBadge.Bronze:
			listPlayer[i].imgRank.sprite = listSprRank[0];
			break;
		case PvPBadge.Silver:
			listPlayer[i].imgRank.sprite = listSprRank[1];
			break;
		case PvPBadge.Gold:
			listPlayer[i].imgRank.sprite = listSprRank[2];
			break;
		case PvPBadge.Platinum:
			listPlayer[i].imgRank.sprite = listSprRank[3];
			break;
		case PvPBadge.Diamond:
			listPlayer[i].imgRank.sprite = listSprRank[4];
			break;
		}

        // An empty or null id leaves the row's avatar as it was, unlike SetData2.
        if (!string.IsNullOrEmpty(userId))
        {
            Setimagewithid(listPlayer[i].imgAvatar, userId);
        }

		// Lights 1-3 stars: level 4 lights one and level 6 lights three. HideAllUser turns them
		// dark again.
		for (int j = 0; j < ((level - 1) % 3) + 1; j++)
		{
			listPlayer[i].imgStar[j].sprite = starLight;
		}

		listPlayer[i].facebookId = userId;

		listPlayer[i].gameObject.SetActive(true);
	}

    private void SetData2(int i, string userId, string nickname, int pvpPoint, int stars)
	{
        Debug.Log("SetData2 userId: " + userId);
        listPlayer[i].txtName.text = string.IsNullOrEmpty(nickname) ? "UnName" : nickname;
        listPlayer[i].txtPointPVP.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.pvp_title_point, pvpPoint);

        // null resets the avatar to the row's own default, while an empty id reaches
        // Setimagewithid and gets the screen's default sprite.
        if (userId != null)
        {
            Setimagewithid(listPlayer[i].imgAvatar, userId);
        }
        else
        {
            listPlayer[i].ResetAvatar();
        }

		int level = RoomManager.GetLevelPvP(pvpPoint);
		
		// Capped because each row is lit and darkened with three stars.
		if (stars > 3) {
			stars = 3;
		}
		
		for (int j = 0; j < stars; j++)
		{
			listPlayer[i].imgStar[j].sprite = starLight;
		}
		
		// Every row on this tab gets the viewer's own badge sprite, whatever that row's points.
		listPlayer[i].imgRank.sprite = listSprRank[badgeTier - 1];

		listPlayer[i].gameObject.SetActive(true);
    }

	private void QueryABIPvPLeaderboard(PvPRankUser pvpRankuser, bool globalTab)
	{
		Singleton<AbiClientLib.RequestMananger>.Instance.QueryPvPLeaderboardBehaviour.RequestLeaderboard(globalTab, pvpRankuser, (List<PvPUserScore> topUsers, string rank) => 
        {
            // Rows are filled by position, so listPlayer needs at least as many entries as the
            // reply has users. An empty reply only hides the loading text.
            if (topUsers.Count != 0)
            {
                txtLoading.SetActive(false);
                for (int i = 0; i < topUsers.Count; i++)
                {
                    if (globalTab)
                    {
                        SetData(i, topUsers[i].userId, topUsers[i].nickname, topUsers[i].pvpPoint);
                    }
                    else
                    {
						SetData2(i, topUsers[i].userId, topUsers[i].nickname, topUsers[i].pvpPoint, topUsers[i].stars);
                    }

                    // Runs once per row, with the same rank string each time.
                    SetOwnerRank(rank);
                }
            }
            else
            {
                txtLoading.SetActive(false);
            }
        });
	}

	/// <summary>
	/// Sends one user at a time: each next update starts from the previous callback, whatever its
	/// success, until the array ends. index must lie within the array on the first call.
	/// </summary>
	private void UpdateUser(PvPRankUser[] topUsers, int index)
	{
		Debug.Log("Updating user index: " + index);
		Singleton<AbiClientLib.RequestMananger>.Instance.UpdatePvPLeaderboardBehaviour.UpdateUserData(topUsers[index], (bool success) =>
		{
			index++;
			if (index < topUsers.Length)
			{
				Debug.Log("Updating user index: " + index);
				UpdateUser(topUsers, index);
			}
		});
	}

	private void QueryFirebasePvPLeaderboard(PvPRankUser pvpRankuser, bool globalTab)
	{
		// Fills rows the same way as QueryABIPvPLeaderboard, but sets no rank text and does not
		// use minBestValue.
		TSingleton<FiBPvPLeaderBoard>.Instance.ReadPvPLeaderboard(pvpRankuser, globalTab, false, delegate(PvPRankUser[] topUsers, int minBestValue)
		{
			if (topUsers.Length != 0)
			{
				txtLoading.SetActive(false);
				for (int i = 0; i < topUsers.Length; i++)
				{
					if (globalTab)
					{
						SetData(i, topUsers[i].userId, topUsers[i].nickname, topUsers[i].pvpPoint);
					}
					else
					{
						SetData2(i, topUsers[i].userId, topUsers[i].nickname, topUsers[i].pvpPoint, topUsers[i].stars);
					}
				}
			}
			else
			{
				txtLoading.SetActive(false);
			}
		});
	}

	private void ActiveTabPVP(bool isActiveGlobal)
	{
		txtLoading.SetActive(true);
		SetInfoOwnerRank(isActiveGlobal);
		PvPRankUser pvpRankUser = GetUserPvPInfo();
		if (isActiveGlobal)
		{
			btnGlobal.GetComponent<Image>().sprite = sprSelect;
			btnRank.GetComponent<Image>().sprite = sprDeselect;
			HideAllUser();
			isGlobal = true;
		}
		else if (!isActiveGlobal)
		{
			btnGlobal.GetComponent<Image>().sprite = sprDeselect;
			btnRank.GetComponent<Image>().sprite = sprSelect;
			HideAllUser();
			isGlobal = false;
		}
		// The loading text stays until the callback, which hides it whether or not users came
		// back.
		QueryABIPvPLeaderboard(pvpRankUser, isActiveGlobal);
	}

	private void SetOwnerRank(string rank)
	{
		txtRankUser.gameObject.SetActive(true);
        txtRankUser.text = string.Format("Rank: {0}", rank);
	}

	public void HideAllUser()
	{
		for (int i = 0; i < listPlayer.Count; i++)
		{
			// Stops at the first inactive row, which relies on filled rows forming a block from
			// index 0, as the callbacks fill them.
			if (listPlayer[i].gameObject.activeInHierarchy)
			{
				listPlayer[i].gameObject.SetActive(false);
				for (int j = 0; j < 3; j++)
				{
					listPlayer[i].imgStar[j].sprite = starDark;
				}
			}
			else
			{
				return;
			}
		}
	}

}
