/*
 * Popup for 1vs3 PvP quick play with one gold bet and two crystal bets, and no create mode. Clicks
 * gate on connection, a higher campaign level and the balance check, then hide the popup. Inside
 * the hide callback they request a room index from the 1vs3 traffic balancer and start matching
 * through PvPGameFlowHandler with MAX_PLAYER.PVP4. The popup reuses
 * UIQuickPlay1vs1.CreateGameConfig and its 7-crystal constant.
 */
using ABIPlugins;
using UnityEngine;
using UnityEngine.UI;

public class UIQuickPlay1vs3 : SingletonPopup<UIQuickPlay1vs3>
{
	public GameObject groupButton;

	public GameObject groupHelp;

	public Button btnHelpOK;

	public Button btnHelp;

	public Button btnClose;

	public Button btnGold10000;

	public Button btnCrystal4;

	public Button btnCrystal7;

	public Text txtTitle;

	/// <summary>
	/// Only close and the title are set once, and the title is always the quick play text.
	/// </summary>
	private void Start()
	{
		this.btnClose.onClick.AddListener(delegate
		{
			this.ClickClose();
		});
		this.txtTitle.text = TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.btn_quick_play);
	}

	public void Show()
	{
		// The help buttons are cleared and rebound here along with the bets, so repeated Show
		// calls leave one code-added listener per button.
		this.btnGold10000.onClick.RemoveAllListeners();
		this.btnCrystal4.onClick.RemoveAllListeners();
		this.btnCrystal7.onClick.RemoveAllListeners();
		this.btnHelp.onClick.RemoveAllListeners();
		this.btnHelpOK.onClick.RemoveAllListeners();
		this.btnGold10000.onClick.AddListener(delegate
		{
			this.ClickGoldQuickPlay(10000, 10);
		});
		this.btnCrystal4.onClick.AddListener(delegate
		{
			this.ClickOnlineCrystal(4);
		});
		this.btnCrystal7.onClick.AddListener(delegate
		{
			this.ClickOnlineCrystal(7);
		});
		this.btnHelp.onClick.AddListener(delegate
		{
			this.ClickHelpPvPCrazy();
		});
		this.btnHelpOK.onClick.AddListener(delegate
		{
			this.OnClickHelpOK();
		});
		Show(null, true, null);
	}

	private void ClickClose()
	{
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
		Hide(null);
	}

	private void ClickGoldQuickPlay(int gold, int index)
	{
		if (!RoomManager.CheckConnection())
		{
			return;
		}
		// A stored level of at least 9 is required, and GetInt gives 0 when the key is missing.
		if (PlayerPrefs.GetInt("Level") < 9)
		{
			SingletonPopup<DialogConfirm>.Instance.Show(TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_pass_x_lv_campaign_first, 8, null), null, null);
			return;
		}
		// This checks the "PvP1Played" flag that UIQuickPlay1vs1 sets to 1 when a 1vs1 bet starts.
		// Only the gold bet here checks it.
		if (PlayerPrefs.GetInt("PvP1Played", 0) == 0)
		{
			SingletonPopup<DialogConfirm>.Instance.Show(TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.text_noti_play_pvp1_first), null, null);
			return;
		}
		if (Singleton<GoldInapp>.Instance.CheckGold(gold))
		{
			GameManager.difficultLevelCampaign = 0;
			// Because the popup is hidden first, the balancer request and the match start happen
			// inside the hide callback.
			base.Hide(delegate
			{
				// The second argument is 3 here, against 1 in the 1vs1 popup.
				Singleton<AbiClientLib.RequestMananger>.Instance.PvPBalanceTrafficBehaviour1Vs3.Request(ItemManager.combatPower, 3, string.Empty, delegate(int returnIndex)
				{
					if (returnIndex != -1)
					{
						int[] roomFilters = new int[]
						{
							returnIndex
						};
						PvPGameConfig config = UIQuickPlay1vs1.CreateGameConfig(MAX_PLAYER.PVP4, gold, BetType.Gold, roomFilters, string.Empty);
						TSingleton<PvPGameFlowHandler>.Instance.QuickPlay(config);
					}
					else
					{
						int cpRange = (int)RoomManager.CalcCPRange();
						// The false first argument differs from the true passed by the 1vs1 popup.
						// This popup has no CP recommendation step.
						int[] roomFilters = RoomManager.CalcDevideCPRange(false, cpRange);
						PvPGameConfig config = UIQuickPlay1vs1.CreateGameConfig(MAX_PLAYER.PVP4, gold, BetType.Gold, roomFilters, string.Empty);
						TSingleton<PvPGameFlowHandler>.Instance.QuickPlay(config);
						// Analytics are logged only on this fallback branch of the gold bet.
						Singleton<AnalysticManager>.Instance.PlayMode(ModePlay.PvP4);
						Singleton<AnalysticManager>.Instance.PlayModePVP4(cpRange);
					}
				});
			});
		}
		else
		{
			base.Hide(delegate
			{
				SingletonPopup<DialogConfirm>.Instance.Show(TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue("msg_not_enough_gold"), delegate()
				{
					SingletonPopup<DialogInapp>.Instance.Show(0, true);
				}, null);
			});
		}
	}

	private void ClickOnlineCrystal(int crystal)
	{
		if (!RoomManager.CheckConnection())
		{
			return;
		}
		if (PlayerPrefs.GetInt("Level") < 9)
		{
			SingletonPopup<DialogConfirm>.Instance.Show(TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_pass_x_lv_campaign_first, 8, null), null, null);
			return;
		}
		if (Singleton<GoldInapp>.Instance.CheckCrystal(crystal))
		{
			if (crystal == UIQuickPlay1vs1.PVP_CRAZY_CRYSTAL)
			{
				if (ItemManager.combatPower < 200000)
				{
					string format = TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.txt_cp_at_least_x, 200000, null);
					SingletonPopup<DialogConfirm>.Instance.Show(string.Format(format, 200000), null, null);
					return;
				}
				// This uses the same 200000 CP gate, isPvpFullSkill setting and
				// DisableSkinSuperLeague call as the 1vs1 popup.
				ItemManager.isPvpFullSkill = true;
				ItemManager.DisableSkinSuperLeague();
			}
			GameManager.difficultLevelCampaign = 0;
			base.Hide(delegate
			{
				// Super league uses its fixed room code and skips the balancer.
				if (crystal == UIQuickPlay1vs1.PVP_CRAZY_CRYSTAL)
				{
					int[] roomFilters = new int[]
					{
						PvPConst.SUPER_LEAGUE_ROOM_CODE
					};
					PvPGameConfig config = UIQuickPlay1vs1.CreateGameConfig(MAX_PLAYER.PVP4, crystal, BetType.Crystal, roomFilters, string.Empty);
					TSingleton<PvPGameFlowHandler>.Instance.QuickPlay(config);
				}
				else
				{
					Singleton<AbiClientLib.RequestMananger>.Instance.PvPBalanceTrafficBehaviour1Vs3.Request(ItemManager.combatPower, 3, string.Empty, delegate(int returnIndex)
					{
						if (returnIndex != -1)
						{
							int[] roomFilters = new int[]
							{
								returnIndex
							};
							PvPGameConfig config = UIQuickPlay1vs1.CreateGameConfig(MAX_PLAYER.PVP4, crystal, BetType.Crystal, roomFilters, string.Empty);
							TSingleton<PvPGameFlowHandler>.Instance.QuickPlay(config);
						}
						else
						{
							// The fallback filters come straight from the player's range, and the
							// crystal bets here log no analytics.
							int cpRange = (int)RoomManager.CalcCPRange();
							int[] roomFilters = RoomManager.CalcDevideCPRange(false, cpRange);
							PvPGameConfig config = UIQuickPlay1vs1.CreateGameConfig(MAX_PLAYER.PVP4, crystal, BetType.Crystal, roomFilters, string.Empty);
							TSingleton<PvPGameFlowHandler>.Instance.QuickPlay(config);
						}
					});
				}
			});
		}
		else
		{
			// On a crystal shortfall, confirming opens DialogInapp with the same argument as the
			// 1vs1 popup.
			base.Hide(delegate
			{
				SingletonPopup<DialogConfirm>.Instance.Show(TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue("msg_not_enough_crystal"), delegate()
				{
					SingletonPopup<DialogInapp>.Instance.Show(3, true);
				}, null);
			});
		}
	}

	private void ClickHelpPvPCrazy()
	{
		this.groupHelp.SetActive(true);
		this.groupButton.SetActive(false);
	}

	/// <summary>
	/// This is bound in Show alongside the other help button.
	/// </summary>
	public void OnClickHelpOK()
	{
		this.groupHelp.SetActive(false);
		this.groupButton.SetActive(true);
	}
}
