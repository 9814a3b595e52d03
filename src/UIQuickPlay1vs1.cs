/*
 * Popup for 1vs1 PvP that either searches for a match or creates a password room, depending on the
 * flag given to Show, which rebinds the five bet buttons each time. Each bet click runs the same
 * gate chain: stored campaign level, connection, then the gold or crystal balance check. Only
 * after that is a PvPGameConfig built with CreateGameConfig and passed to PvPGameFlowHandler.
 * Searches first ask the server traffic balancer for a room index, and when it returns -1 the
 * filters come from the player's combat power range. Low ranges on high bets go through a
 * recommended-CP confirmation first, and the 7-crystal bet has its own CP minimum and super league
 * room code.
 */
using ABIPlugins;
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIQuickPlay1vs1 : SingletonPopup<UIQuickPlay1vs1>
{
	/// <summary>
	/// This crystal bet selects the super league path, and UIQuickPlay1vs3 reads it too.
	/// </summary>
	public const int PVP_CRAZY_CRYSTAL = 7;

	public GameObject groupButton;

	public GameObject groupHelp;

	public Button btnHelpOK;

	public Button btnClose;

	public Button btnGold1000;

	public Button btnGold3000;

	public Button btnGold5000;

	public Button btnCrystal4;

	public Button btnCrystal7;

	public Button btnHelp;

	public Text txtTittle;

	/// <summary>
	/// Close and help are bound once here. The bet buttons are bound in Show because what they do
	/// depends on the mode.
	/// </summary>
	private void Start()
	{
		this.btnClose.onClick.AddListener(delegate
		{
			this.ClickClose();
		});
		this.btnHelp.onClick.AddListener(delegate
		{
			this.ClickHelpPvPCrazy();
		});
		this.btnHelpOK.onClick.AddListener(delegate
		{
			this.OnClickHelpOK();
		});
	}

	public void Show(bool isCreate)
	{
		// RemoveAllListeners clears the listeners added by code on earlier Show calls, so they
		// don't stack and the mode from the latest call wins.
		this.btnGold1000.onClick.RemoveAllListeners();
		this.btnGold3000.onClick.RemoveAllListeners();
		this.btnGold5000.onClick.RemoveAllListeners();
		this.btnCrystal4.onClick.RemoveAllListeners();
		this.btnCrystal7.onClick.RemoveAllListeners();
		if (!isCreate)
		{
			this.btnGold1000.onClick.AddListener(delegate
			{
				this.ClickGoldQuickPlay(1000, 1, false);
			});
			this.btnGold3000.onClick.AddListener(delegate
			{
				this.ClickGoldQuickPlay(3000, 3, false);
			});
			// This button passes 10000 gold, the only gold bet above 5000, so it is the only gold
			// bet that can trigger the CP recommendation below.
			this.btnGold5000.onClick.AddListener(delegate
			{
				this.ClickGoldQuickPlay(10000, 10, false);
			});
			this.btnCrystal4.onClick.AddListener(delegate
			{
				this.ClickOnlineCrystal(4, false);
			});
			this.btnCrystal7.onClick.AddListener(delegate
			{
				this.ClickOnlineCrystal(7, false);
			});
			this.txtTittle.text = TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.btn_quick_play);
		}
		else
		{
			this.btnGold1000.onClick.AddListener(delegate
			{
				this.ClickGoldQuickPlay(1000, 1, true);
			});
			this.btnGold3000.onClick.AddListener(delegate
			{
				this.ClickGoldQuickPlay(3000, 3, true);
			});
			this.btnGold5000.onClick.AddListener(delegate
			{
				this.ClickGoldQuickPlay(10000, 10, true);
			});
			this.btnCrystal4.onClick.AddListener(delegate
			{
				this.ClickOnlineCrystal(4, true);
			});
			this.btnCrystal7.onClick.AddListener(delegate
			{
				this.ClickOnlineCrystal(7, true);
			});
			this.txtTittle.text = TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.btn_create_room);
		}
		// The title and listeners are set before the base Show, so the popup opens already
		// configured.
		Show(null, true, null);
	}

	/// <summary>
	/// Both popups use this factory. Searched matches pass an empty password, and create paths pass
	/// a room code derived from the bet.
	/// </summary>
	public static PvPGameConfig CreateGameConfig(int maxPlayer, int bet, BetType betType, int[] roomFilters, string password = "")
	{
		return new PvPGameConfig
		{
			roomFilters = roomFilters,
			maxPlayer = maxPlayer,
			bet = bet,
			betType = betType,
			password = password
		};
	}

	private void ClickClose()
	{
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
		Hide(null);
	}

	private void ClickHelpPvPCrazy()
	{
		this.groupHelp.SetActive(true);
		this.groupButton.SetActive(false);
	}

	private void ClickGoldQuickPlay(int gold, int index, bool isCreate = false)
	{
		// PlayerPrefs.GetInt returns 0 for a missing "Level" key, so a stored level of at least 5
		// is required. The message is given 4 as its value.
		if (PlayerPrefs.GetInt("Level") < 5)
		{
			SingletonPopup<DialogConfirm>.Instance.Show(TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_pass_x_lv_campaign_first, 4, null), null, null);
			return;
		}
		if (!RoomManager.CheckConnection())
		{
			return;
		}
		if (Singleton<GoldInapp>.Instance.CheckGold(gold))
		{
			// UIQuickPlay1vs3 refuses its gold bet until this flag is 1.
			PlayerPrefs.SetInt("PvP1Played", 1);
			GameManager.difficultLevelCampaign = 0;
			if (!isCreate)
			{
				// The range is computed before the request so both callback branches start from
				// the same value.
				int cpRange = (int)RoomManager.CalcCPRange();
				// The balancer gets the player's combat power and returns a room index to filter
				// on. A result of -1 makes the callback fall back to CP-range filters.
				Singleton<AbiClientLib.RequestMananger>.Instance.PvPBalanceTrafficBehaviour1Vs1.Request(ItemManager.combatPower, 1, string.Empty, delegate(int returnIndex)
				{
					if (returnIndex != -1)
					{
						int[] roomFilters = new int[]
						{
							returnIndex
						};
						// Worked case: a 10000 bet with cpRange 2 hides this popup, then asks the
						// player to confirm against the third entry of combatPowerPvPRanges, and
						// the match starts only on yes. A 1000 or 3000 bet, or a range of 3 or
						// more, starts directly.
						if (gold > 5000 && cpRange < 3)
						{
							cpRange = 3;
							base.Hide(delegate
							{
								this.ShowRecommendCP(delegate
								{
									PvPGameConfig config = UIQuickPlay1vs1.CreateGameConfig(MAX_PLAYER.PVP2, gold, BetType.Gold, roomFilters, string.Empty);
									TSingleton<PvPGameFlowHandler>.Instance.QuickPlay(config);
								}, (int)ABIPlugins.Singleton<CrossAdsManager>.Instance.Config.combatPowerPvPRanges[2]);
							});
						}
						else
						{
							PvPGameConfig config = UIQuickPlay1vs1.CreateGameConfig(MAX_PLAYER.PVP2, gold, BetType.Gold, roomFilters, string.Empty);
							TSingleton<PvPGameFlowHandler>.Instance.QuickPlay(config);
						}
					}
					else
					{
						int[] cpFilters = RoomManager.CalcDevideCPRange(true, cpRange);
						// This is logged before the range is raised, so analytics record the
						// player's own range.
						Singleton<AnalysticManager>.Instance.PlayModePVP2(cpRange);
						if (gold > 5000 && cpRange < 3)
						{
							cpRange = 3;
							// The filters are recomputed so that the lifted range 3 is what the
							// search uses.
							cpFilters = RoomManager.CalcDevideCPRange(true, cpRange);
							base.Hide(delegate
							{
								this.ShowRecommendCP(delegate
								{
									PvPGameConfig config = UIQuickPlay1vs1.CreateGameConfig(MAX_PLAYER.PVP2, gold, BetType.Gold, cpFilters, string.Empty);
									TSingleton<PvPGameFlowHandler>.Instance.QuickPlay(config);
								}, (int)ABIPlugins.Singleton<CrossAdsManager>.Instance.Config.combatPowerPvPRanges[2]);
							});
						}
						else
						{
							PvPGameConfig config = UIQuickPlay1vs1.CreateGameConfig(MAX_PLAYER.PVP2, gold, BetType.Gold, cpFilters, string.Empty);
							TSingleton<PvPGameFlowHandler>.Instance.QuickPlay(config);
						}
					}
				});
			}
			else
			{
				// The create path skips the balancer: the room code comes from the bet amount
				// alone, and the filters from the current CP range.
				int password = RoomCodeFactory.CoinToRoomCode(gold);
				PvPGameConfig config = UIQuickPlay1vs1.CreateGameConfig(MAX_PLAYER.PVP2, gold, BetType.Gold, RoomManager.CalcDevideCPRange(true, (int)RoomManager.CalcCPRange()), password.ToString());
				TSingleton<PvPGameFlowHandler>.Instance.CreateRoomWithCode(config);
			}
			// These run right after the search request or room creation is issued, not from inside
			// the request callback.
			Singleton<AnalysticManager>.Instance.PlayMode(ModePlay.PvP2);
			base.Hide(null);
		}
		else
		{
			// The popup is hidden first, then the shortfall dialog opens, and confirming it opens
			// DialogInapp.
			base.Hide(delegate
			{
				SingletonPopup<DialogConfirm>.Instance.Show(TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue("msg_not_enough_gold"), delegate()
				{
					SingletonPopup<DialogInapp>.Instance.Show(0, true);
				}, null);
			});
		}
	}

	/// <summary>
	/// Only the confirm action runs yesCallback. Nothing is passed for the other choice, so
	/// declining starts no match.
	/// </summary>
	private void ShowRecommendCP(Action yesCallback, int recommendedCP)
	{
		string localizedValue = TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_recommend_cp, recommendedCP, null);
		SingletonPopup<DialogConfirm>.Instance.Show(localizedValue, delegate()
		{
			if (yesCallback != null)
			{
				yesCallback();
			}
		}, null);
	}

	/// <summary>
	/// This is used when the room filter is already known, either a balancer index or the super
	/// league code. The CP check only decides whether the recommendation dialog appears. The given
	/// filter is kept either way, unlike the fallback path, which raises the range and recomputes
	/// the filters.
	/// </summary>
	private void PlayPVP(int crystal, int roomFilter)
	{
		int[] roomFilters = new int[]
		{
			roomFilter
		};
		int cpRange = (int)RoomManager.CalcCPRange();
		if (cpRange < 4)
		{
			base.Hide(delegate
			{
				this.ShowRecommendCP(delegate
				{
					PvPGameConfig config = UIQuickPlay1vs1.CreateGameConfig(MAX_PLAYER.PVP2, crystal, BetType.Crystal, roomFilters, string.Empty);
					TSingleton<PvPGameFlowHandler>.Instance.QuickPlay(config);
				}, (int)ABIPlugins.Singleton<CrossAdsManager>.Instance.Config.combatPowerPvPRanges[3]);
			});
		}
		else
		{
			PvPGameConfig config = UIQuickPlay1vs1.CreateGameConfig(MAX_PLAYER.PVP2, crystal, BetType.Crystal, roomFilters, string.Empty);
			TSingleton<PvPGameFlowHandler>.Instance.QuickPlay(config);
		}
	}

	private void ClickOnlineCrystal(int crystal, bool isCreate = false)
	{
		if (PlayerPrefs.GetInt("Level") < 5)
		{
			SingletonPopup<DialogConfirm>.Instance.Show(TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_pass_x_lv_campaign_first, 4, null), null, null);
			return;
		}
		if (!RoomManager.CheckConnection())
		{
			return;
		}
		if (Singleton<GoldInapp>.Instance.CheckCrystal(crystal))
		{
			// The 7-crystal bet requires combat power of at least 200000. It sets isPvpFullSkill
			// and calls DisableSkinSuperLeague before any match setup.
			if (crystal == PVP_CRAZY_CRYSTAL)
			{
				if (ItemManager.combatPower < 200000)
				{
					string format = TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.txt_cp_at_least_x, 200000, null);
					// The localized text already receives 200000 and is then passed through
					// string.Format with 200000 again.
					SingletonPopup<DialogConfirm>.Instance.Show(string.Format(format, 200000), null, null);
					return;
				}
				ItemManager.isPvpFullSkill = true;
				ItemManager.DisableSkinSuperLeague();
			}
			PlayerPrefs.SetInt("PvP1Played", 1);
			GameManager.difficultLevelCampaign = 0;
			if (!isCreate)
			{
				// Super league searches skip the balancer and filter on the fixed super league
				// room code.
				if (crystal == PVP_CRAZY_CRYSTAL)
				{
					this.PlayPVP(crystal, PvPConst.SUPER_LEAGUE_ROOM_CODE);
				}
				else
				{
					Singleton<AbiClientLib.RequestMananger>.Instance.PvPBalanceTrafficBehaviour1Vs1.Request(ItemManager.combatPower, 1, string.Empty, delegate(int returnIndex)
					{
						if (returnIndex != -1)
						{
							this.PlayPVP(crystal, returnIndex);
						}
						else
						{
							int cpRange = (int)RoomManager.CalcCPRange();
							Singleton<AnalysticManager>.Instance.PlayModePVP2(cpRange);
							int[] cpFilters = RoomManager.CalcDevideCPRange(true, cpRange);
							// The crystal fallback uses a higher floor than gold: ranges below 4
							// are raised to 4 and confirmed against the fourth entry of
							// combatPowerPvPRanges.
							if (cpRange < 4)
							{
								cpRange = 4;
								cpFilters = RoomManager.CalcDevideCPRange(true, cpRange);
								base.Hide(delegate
								{
									this.ShowRecommendCP(delegate
									{
										PvPGameConfig config = UIQuickPlay1vs1.CreateGameConfig(MAX_PLAYER.PVP2, crystal, BetType.Crystal, cpFilters, string.Empty);
										TSingleton<PvPGameFlowHandler>.Instance.QuickPlay(config);
									}, (int)ABIPlugins.Singleton<CrossAdsManager>.Instance.Config.combatPowerPvPRanges[3]);
								});
							}
							else
							{
								PvPGameConfig config = UIQuickPlay1vs1.CreateGameConfig(MAX_PLAYER.PVP2, crystal, BetType.Crystal, cpFilters, string.Empty);
								TSingleton<PvPGameFlowHandler>.Instance.QuickPlay(config);
							}
						}
					});
				}
			}
			else
			{
				int roomCode = RoomCodeFactory.CoinToRoomCode(crystal);
				int[] roomFilters = RoomManager.CalcDevideCPRange(true, (int)RoomManager.CalcCPRange());
				// For a created room, a true isPvpFullSkill replaces the CP filters with the
				// single super league room code.
				if (ItemManager.isPvpFullSkill)
				{
					roomFilters = new int[]
					{
						PvPConst.SUPER_LEAGUE_ROOM_CODE
					};
				}
				PvPGameConfig config = UIQuickPlay1vs1.CreateGameConfig(MAX_PLAYER.PVP2, crystal, BetType.Crystal, roomFilters, roomCode.ToString());
				TSingleton<PvPGameFlowHandler>.Instance.CreateRoomWithCode(config);
			}
			Singleton<AnalysticManager>.Instance.PlayMode(ModePlay.PvP2);
			base.Hide(null);
		}
		else
		{
			base.Hide(delegate
			{
				SingletonPopup<DialogConfirm>.Instance.Show(TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue("msg_not_enough_crystal"), delegate()
				{
					SingletonPopup<DialogInapp>.Instance.Show(3, true);
				}, null);
			});
		}
	}

	/// <summary>
	/// This is bound once in Start and brings the bet buttons back after the help panel.
	/// </summary>
	public void OnClickHelpOK()
	{
		this.groupHelp.SetActive(false);
		this.groupButton.SetActive(true);
	}
}
