/*
 * Entry menu for the multiplayer modes. Start wires each button to a private handler, and every
 * handler except help gates on RoomManager.CheckConnection before acting. The 1vs1 and 1vs3
 * handlers set the shared static ItemManager.maxPlayer before opening their popup, so the popup
 * and later match setup see the right player count. World chat shows the loading overlay and
 * connects through ChatHandler. It switches scene only when the connect callback reports success.
 */
using ABIPlugins;
using UnityEngine;
using UnityEngine.UI;

public class UIMultiplayer : MonoBehaviour
{
	public Button btnPVPRanking;

	[Header("1vs1")]
	public Button btnQuickMatch1vs1;

	public Button btnCreate1vs1;

	public Button btnJoin1vs1;

	public Button btnHelp1vs1;

	[Header("1vs3")]
	public Button btnQuickMatch1vs3;

	public Button btnHelp1vs3;

	[Header("Chat World")]
	public Button btnChatWorld;

	private void Start()
	{
		// Listeners are added once in Start. Both help buttons share ClickHelp, and the flag picks
		// the 1vs1 or 1vs3 text.
		this.btnPVPRanking.onClick.AddListener(delegate
		{
			this.ClickPVPRanking();
		});
		this.btnQuickMatch1vs1.onClick.AddListener(delegate
		{
			this.ClickQuickMatch1vs1();
		});
		this.btnCreate1vs1.onClick.AddListener(delegate
		{
			this.ClickCreate1vs1();
		});
		this.btnJoin1vs1.onClick.AddListener(delegate
		{
			this.ClickJoin1vs1();
		});
		this.btnHelp1vs1.onClick.AddListener(delegate
		{
			this.ClickHelp(true);
		});
		this.btnChatWorld.onClick.AddListener(delegate
		{
			this.ClickChatWorld();
		});
		this.btnQuickMatch1vs3.onClick.AddListener(delegate
		{
			this.ClickQuickMatch1vs3();
		});
		this.btnHelp1vs3.onClick.AddListener(delegate
		{
			this.ClickHelp(false);
		});
		// The name prompt opens only when the player is not logged in through FBManager and the
		// stored "NameUser" is missing (GetString then returns the empty fallback) or still
		// "NoName".
		if (!SingletonGame<FBManager>.Instance.isLogin && (PlayerPrefs.GetString("NameUser", string.Empty) == string.Empty || PlayerPrefs.GetString("NameUser", string.Empty) == "NoName"))
		{
			SingletonPopup<UIInputName>.Instance.Show();
		}
	}

	private void ClickPVPRanking()
	{
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
		if (RoomManager.CheckConnection())
		{
			Singleton<WaitScene>.Instance.LoadScene("PvPRanking");
		}
	}

	private void ClickQuickMatch1vs1()
	{
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
		if (RoomManager.CheckConnection())
		{
			ItemManager.maxPlayer = MAX_PLAYER.PVP2;
			SingletonPopup<UIQuickPlay1vs1>.Instance.Show(false);
		}
	}

	private void ClickCreate1vs1()
	{
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
		if (RoomManager.CheckConnection())
		{
			ItemManager.maxPlayer = MAX_PLAYER.PVP2;
			// This opens the same popup as quick match. The true flag makes its bet buttons create
			// a coded room instead of searching.
			SingletonPopup<UIQuickPlay1vs1>.Instance.Show(true);
		}
	}

	private void ClickJoin1vs1()
	{
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
		if (RoomManager.CheckConnection())
		{
			ItemManager.maxPlayer = MAX_PLAYER.PVP2;
			SingletonPopup<UIDialogJoin>.Instance.Show();
		}
	}

	private void ClickQuickMatch1vs3()
	{
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
		if (RoomManager.CheckConnection())
		{
			ItemManager.maxPlayer = MAX_PLAYER.PVP4;
			SingletonPopup<UIQuickPlay1vs3>.Instance.Show();
		}
	}

	private void ClickHelp(bool twoPlayer)
	{
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
		if (twoPlayer)
		{
			SingletonPopup<DialogConfirm>.Instance.Show(TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_each_type_pvp_double), null, null);
			return;
		}
		// The 1vs3 text takes "X" as its format argument, while the 1vs1 text above is shown
		// without one.
		SingletonPopup<DialogConfirm>.Instance.Show(TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_each_type_pvp_x4, "X", null), null, null);
	}

	private void ClickChatWorld()
	{
		if (!RoomManager.CheckConnection())
		{
			return;
		}
		string userName = PlayerPrefs.GetString("NameUser", string.Empty);
		// The overlay stays up until the Connect callback runs, and that callback hides it on both
		// outcomes before branching.
		this.ShowLoading();
		ChatHandler.Instance.Connect(userName, GAMESTATE.user_id, this.GetDefaultChannelToJoin(), delegate(bool success)
		{
			this.HideLoading();
			if (success)
			{
				Singleton<WaitScene>.Instance.LoadScene("ChatScene");
			}
			else
			{
				// On failure the player sees the disconnected dialog and no scene is loaded.
				SingletonPopup<DialogConfirm>.Instance.Show(TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.popup_disconnected), null, delegate()
				{
				});
			}
		});
	}

	private void ShowLoading()
	{
		Singleton<WaitScene>.Instance.ShowLoading();
	}

	private void HideLoading()
	{
		Singleton<WaitScene>.Instance.HideLoading();
	}

	/// <summary>
	/// Two channels are requested: a fixed "World" channel and one named by whatever
	/// LoadLanguageSetting returns.
	/// </summary>
	private string[] GetDefaultChannelToJoin()
	{
		return new string[]
		{
			"World",
			TSingleton<Localization.LocalizationManager>.Instance.LoadLanguageSetting()
		};
	}
}
