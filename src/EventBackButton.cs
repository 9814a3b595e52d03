/*
 * Handles the back action for many screens: a UI click or the Escape key calls HandlerClick, and
 * the serialized type picks the screen's branch. Every press plays the click sound, then stops on
 * guard flags from ItemManager or closes an open reward panel. The branches follow one pattern:
 * close at most one layer, such as a popup, a skin panel or a dialog, and return, so repeated
 * presses peel layers off one at a time. Only when ABIPlugins.PopupManager.SequenceHidePopup
 * returns false does a branch clear its shared ItemManager flags and load another scene, mostly
 * through WaitScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EventBackButton : Singleton<EventBackButton>
{
    /// <summary>
    /// Selects the branch in HandlerClick. Values 0 to 14 are handled. Any other value does nothing
    /// past the click sound and the common checks.
    /// </summary>
    public int type = 0;

    public GameObject[] listObj;

    /// <summary>
    /// Only branches 3 and 11 read this. When it is false, those branches never leave the scene
    /// after a match ends.
    /// </summary>
    public bool endGameSuccess;

    public SoundFollow sound;

    bool CloseObjInList()
    {
        for (int i = 0; i < listObj.Length; i++)
        {
            if (listObj[i].activeSelf)
            {
                listObj[i].SetActive(false);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Each call performs at most one back step. A blocked press still plays its sound, because the
    /// sound is played before any guard.
    /// </summary>
    public void HandlerClick()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        if (ItemManager.isAnimGoldReceive)
        {
            return;
        }

        if (ItemManager.isShowDailyGift)
        {
            return;
        }

        // The reward panels are checked before type, so they close first on every screen.
        if (UIRewardAll.instance.uiReward.activeInHierarchy)
        {
            UIRewardAll.instance.uiReward.SetActive(false);
            return;
        }

        if (UIRewardAll.instance.uiRewardResult.activeInHierarchy)
        {
            UIRewardAll.instance.uiRewardResult.SetActive(false);
            return;
        }

        // On Home, a running spin or an opening chest blocks the press entirely.
        if (type == 0) // Home
        {
            if (Singleton<HomeController>.Instance.isSpinning)
            {
                return;
            }
            if (Singleton<HomeController>.Instance.isOpenChest)
            {
                return;
            }
            // The quit confirmation appears only when SequenceHidePopup returns false. If a popup
            // was hidden, the same press does not also offer to quit.
            if (!ABIPlugins.PopupManager.Instance.SequenceHidePopup())
            {
                ABIPlugins.SingletonPopup<DialogConfirm>.Instance.Show(TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.popup_quit_game), () =>
                {
                    Application.Quit();
                });
            }
        }
        else if (type == 1 || type == 4) //ChoseLevel  //VictoryPvP
        {
            // The recommendation popup is closed instead of leaving the screen, but only when
            // shipRecommend is nonzero and a UIChooseLevel instance exists.
            if (ItemManager.shipRecommend != 0 && UIChooseLevel.instance != null)
            {
                ABIPlugins.SingletonPopup<UIRecommnedGun>.Instance.ClickClose();
                return;
            }
            if (!ABIPlugins.PopupManager.Instance.SequenceHidePopup())
            {
                Singleton<WaitScene>.Instance.LoadScene("Home");
            }
        }
        else if (type == 2) // Upgrade
        {
            if (!ABIPlugins.PopupManager.Instance.SequenceHidePopup())
            {
                // The trial selections are cleared before the skin checks. Even a press that only
                // closes a skin panel resets them.
                ItemManager.skinTryNow = 0;
                ItemManager.shipTryNow = 0;
                ItemManager.miniShipTryNow = 0;
                Debug.Log("Back");
                // The panels are tested in the order skin1, 2, 3, 5, 4, 6, 7, 8. The first active
                // one is hidden together with the main skin UI, and the press ends there. The
                // scene is left only when none of them is active.
                if (Singleton<IconPickUpgrade>.Instance.skin1.activeInHierarchy)
                {
                    Singleton<IconPickUpgrade>.Instance.uiUpgrade.HideUiMainSkin();
                    Singleton<IconPickUpgrade>.Instance.skin1.SetActive(false);

                    return;
                }

                if (Singleton<IconPickUpgrade>.Instance.skin2.activeInHierarchy)
                {
                    Singleton<IconPickUpgrade>.Instance.uiUpgrade.HideUiMainSkin();
                    Singleton<IconPickUpgrade>.Instance.skin2.SetActive(false);
                    return;
                }
                if (Singleton<IconPickUpgrade>.Instance.skin3.activeInHierarchy)
                {
                    Singleton<IconPickUpgrade>.Instance.uiUpgrade.HideUiMainSkin();
                    Singleton<IconPickUpgrade>.Instance.skin3.SetActive(false);
                    return;
                }

                if (Singleton<IconPickUpgrade>.Instance.skin5.activeInHierarchy)
                {
                    Singleton<IconPickUpgrade>.Instance.uiUpgrade.HideUiMainSkin();
                    Singleton<IconPickUpgrade>.Instance.skin5.SetActive(false);
                    return;
                }

                if (Singleton<IconPickUpgrade>.Instance.skin4.activeInHierarchy)
                {
                    Singleton<IconPickUpgrade>.Instance.uiUpgrade.HideUiMainSkin();
                    Singleton<IconPickUpgrade>.Instance.skin4.SetActive(false);
                    return;
                }
                if (Singleton<IconPickUpgrade>.Instance.skin6.activeInHierarchy)
                {
                    Singleton<IconPickUpgrade>.Instance.uiUpgrade.HideUiMainSkin();
                    Singleton<IconPickUpgrade>.Instance.skin6.SetActive(false);
                    return;
                }
                if (Singleton<IconPickUpgrade>.Instance.skin7.activeInHierarchy)
                {
                    Singleton<IconPickUpgrade>.Instance.uiUpgrade.HideUiMainSkin();
                    Singleton<IconPickUpgrade>.Instance.skin7.SetActive(false);
                    return;
                }
                if (Singleton<IconPickUpgrade>.Instance.skin8.activeInHierarchy)
                {
                    Singleton<IconPickUpgrade>.Instance.uiUpgrade.HideUiMainSkin();
                    Singleton<IconPickUpgrade>.Instance.skin8.SetActive(false);
                    return;
                }
                // isBackSelectLV decides whether Upgrade returns to level selection or to Home.
                // isInUpgrade is cleared right after the load is requested.
                if (ItemManager.isBackSelectLV)
                {
                    Singleton<WaitScene>.Instance.LoadScene("ChoseLevel");
                }
                else
                {
                    Singleton<WaitScene>.Instance.LoadScene("Home");
                }
                ItemManager.isInUpgrade = false;
            }
        }
        else if (type == 3) // GamePlay
        {
            // During the tutorial, back is ignored in gameplay.
            if (TSingleton<GameContext>.Instance.isTutorial)
            {
                return;
            }
            // An open save-me dialog is skipped before the game state is checked.
            if (UIGameplay.instance.dialogSaveMe.activeInHierarchy)
            {
                UISaveMe.instance.ClickSkip();
                return;
            }
            // While the state is Playing, back does nothing here.
            if (GameManager.state != GameManager.State.Playing)
            {
                if (endGameSuccess)
                {
                    ABIPlugins.Singleton<ABIPlugins.CrossAdsManager>.Instance.HideFloatAds();
                    if (!ABIPlugins.PopupManager.Instance.SequenceHidePopup())
                    {
                        // In multiplayer or four-player PvP, the room is left first. The scene
                        // load runs in the LeaveRoom callback, so it waits until leaving has
                        // finished.
                        if (GameManager.Instance.multiPlayer || GameManager.Instance.fourPvP)
                        {
                            TSingleton<PvPGameFlowHandler>.Instance.LeaveRoom(delegate
                            {
                                Singleton<WaitScene>.Instance.LoadScene("EndLessChose");
                            });
                        }
                        else
                        {
                            Singleton<WaitScene>.Instance.LoadScene("Home");
                        }
                    }
                
                }
                else if (UIGameplay.instance.dialogSaveMe.activeInHierarchy)
                {
                    if (ABIPlugins.PopupManager.Instance.popupStacks.Count > 0)
                    {
                        ABIPlugins.PopupManager.Instance.popupStacks.Peek().Hide();
                    }

                    UISaveMe.instance.ResumeCountDown();
                }
            }
        }
        else if (type == 5)
        {
            // Back is ignored unless RoomManager allows leaving the room.
            if (RoomManager.isCanLeaveRoom)
            {
                TSingleton<PvPGameFlowHandler>.Instance.LeaveRoom(delegate
                {
                    Singleton<WaitScene>.Instance.LoadScene("EndLessChose");
                });
            }
        }
        else if (type == 6) // UISuccessReward
        {
            // PlayerPrefs returns the empty default for a missing key. A player with no saved name
            // who is also not logged in to Facebook cannot leave this screen with back.
            if (PlayerPrefs.GetString("NameUser", string.Empty) == string.Empty && !SingletonGame<FBManager>.Instance.isLogin)
            {
                return;
            }
            if (!ABIPlugins.PopupManager.Instance.SequenceHidePopup())
            {
                Singleton<WaitScene>.Instance.LoadScene("Home");
            }
        }
        else if (type == 7) // Tournament
        {
            if (!ABIPlugins.PopupManager.Instance.SequenceHidePopup())
            {
                // The current CP range is stored before entering Tournament. Branch 9 compares
                // against it later: a stored 3 with a current 4 loads TournamentLeague, while an
                // equal value loads ChoseLevel.
                ItemManager.activeTourCP = RoomManager.CalcCPRange();
                Singleton<WaitScene>.Instance.LoadScene("Tournament");
            }
        }
        else if (type == 8)
        {
            if (!ABIPlugins.PopupManager.Instance.SequenceHidePopup())
            {
                Singleton<WaitScene>.Instance.LoadScene("EndLessChose");
            }
        }
        else if (type == 9) // Battle League
        {
            if (!ABIPlugins.PopupManager.Instance.SequenceHidePopup())
            {
                if (ItemManager.activeTourCP != RoomManager.CalcCPRange())
                {
                    Singleton<WaitScene>.Instance.LoadScene("TournamentLeague");
                }
                else
                {
                    Singleton<WaitScene>.Instance.LoadScene("ChoseLevel");
                }
            }
        }
        else if (type == 10)
        {
            // If no Manager instance exists, the press has no effect.
            if (Singleton<Manager>.Instance != null)
            {
                Singleton<Manager>.Instance.Back();
            }
        }
        else if (type == 11)
        {
            if (GameManager.state != GameManager.State.Playing)
            {
                // SequenceHidePopup runs first, so a popup is hidden even when endGameSuccess is
                // false. Event loads only when nothing was hidden and the match ended
                // successfully.
                if (!ABIPlugins.PopupManager.Instance.SequenceHidePopup() && endGameSuccess)
                {
                    ABIPlugins.Singleton<ABIPlugins.CrossAdsManager>.Instance.HideFloatAds();
                    Singleton<WaitScene>.Instance.LoadScene("Event");
                }
            }
        }
        else if (type == 12)
        {
            // The reward list closes before any popup. Home is then loaded directly through
            // SceneManager, bypassing WaitScene.
            if (GameManagerBossWord.instance.listReward.activeInHierarchy)
            {
                GameManagerBossWord.instance.listReward.SetActive(false);
            }
            else if (!ABIPlugins.PopupManager.Instance.SequenceHidePopup())
            {
                UnityEngine.SceneManagement.SceneManager.LoadScene("Home");
            }
        }
        else if (type == 13)
        {
            if (GameManager.state != GameManager.State.Playing)
            {
                if (!ABIPlugins.PopupManager.Instance.SequenceHidePopup())
                {
                    // The turn damage total is reset before the boss scene reloads, so the next
                    // turn starts from zero.
                    ItemManager.totalDameInTurn = 0f;
                    Singleton<WaitScene>.Instance.LoadScene("BossWorldLoopy");
                }
            }

        }
        else if (type == 14) // Chat
        {
            // The loading overlay is hidden on every press, before the popup check.
            Singleton<WaitScene>.Instance.HideLoading();
            if (!ABIPlugins.PopupManager.Instance.SequenceHidePopup())
            {
                ItemManager.fromChat = false;
                ItemManager.isChatScene = false;
                // The chat channels are unsubscribed and the connection dropped before leaving,
                // together with the two chat flags.
                ChatHandler.Instance.UnsubscribeDefaultChannels();
                ChatHandler.Instance.Disconnected();

                Singleton<WaitScene>.Instance.LoadScene("EndLessChose");
            }
        }
    }

    /// <summary>
    /// Unity reports the Android back button as Escape, so the hardware back button and the UI
    /// button share one handler.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            HandlerClick();
        }
    }
}
