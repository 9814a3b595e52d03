/*
 * Runs the PvP match scene on top of GameManager. It reports load completion and the local ship to
 * PvPGameFlowHandler, and reacts to flow events with scene changes or dialogs. It also pushes
 * every player's data into the PVPPlayerInGame slots and supplies the rules used to rank players
 * and check win claims. isGameStarted, set by the StartGame event, decides whether slots show
 * names and disconnections. Two countdown callbacks share one label and use flags so that only one
 * of them drives it.
 */
using UnityEngine;
using ABIPlugins;
using Localization;

public class PvPGameManager :  GameManager
{
    /// <summary>
    /// This field is static and shared. Start writes to it without creating it, so it must already
    /// exist when the scene starts.
    /// </summary>
    public static PvPPlayerData playerData;
    public PVPPlayerInGame[] playerInGames;
    private bool isGameStarted;
    private int maxPlayer;
    public TextMesh countDown;
    private Coroutine mICountDown;
    [Header("PVP 4 Player Only")]
    public Transform leaderPlayerLayout;
    public Transform[] leaderPlayerLayoutPositions;
    private bool isCountdownTick;
    private bool isCountdownEndingTick;

    public override void Awake()
    {
        base.Awake();
    }

    public override void Start()
    {
        Debug.Log("clear pvp");
        // Zeroes every entry of the shared turnDropSpaceShip counters before play.
        for (int i = 0; i < GAMESTATE.turnDropSpaceShip.Length; i++)
        {
            GAMESTATE.turnDropSpaceShip[i] = 0;
        }
        // The number of slot views decides the mode. It is compared with MAX_PLAYER.PVP2 and PVP4
        // to pick the result screens and the waiting scene.
        maxPlayer = playerInGames.Length;
        // Load completion is announced first. Then the local data is sent with ship 1 and the
        // skill that RoomManager reports for index 0.
        PvPGameFlowHandler.Instance.FireGameEvent(PvPSyncDataCode.LoadGamePlayCompleted, null);
        playerData.ownedShip = 1;
        playerData.shipSkill = RoomManager.GetSkillSpaceShip(0);
        PvPGameFlowHandler.Instance.FireGameEvent(PvPSyncDataCode.GameDataChange, playerData);
        GameManager.state = GameManager.State.StartGame;        
        CheckAvaiableMini();
    }

    void CheckAvaiableMini()
    {
        ItemManager.countAvaiableMini = 0;
        // Counts mini ships 1 to 5. In full-skill PvP all five count; otherwise only those for
        // which GetMiniShip returns 1.
        for (int i = 1; i <= 5; ++i)
        {
            if (ItemManager.isPvpFullSkill)
            {
                ItemManager.countAvaiableMini++;
            }
            else if (ItemManager.Instance.GetMiniShip(i) == 1)
            {
                ItemManager.countAvaiableMini++;
            }
        }
    }

    public override bool IsLoseSoFarCompareWithLeader(PvPPlayerData player, PvPPlayerData leader)
    {
        // The player counts as losing when the leader is at least ABOVE_WAVE_TO_WIN waves ahead
        // and both have more than 30 seconds of match time. A match time of exactly 30 does not
        // count.
        if (leader.wave - player.wave >= PvPConst.ABOVE_WAVE_TO_WIN && player.matchTime > 30 && leader.matchTime > 30)
        {
            return true;
        }

        return false;
    }

    public override bool IsValidOpponentWinResult(PvPPlayerData winPlayer, PvPPlayerData localPlayer)
    {
        // Rejects an opponent's win claim when it comes too early. A countdown win is rejected
        // when both match times are under 60. A reach-target win is rejected when both are under
        // 300 or the winner's wave is below TARGET_MAX_WAVE. Any other reason is accepted.
        switch (winPlayer.winReason)
        {
            case WinReason.WinOnCountdown:
                if (winPlayer.matchTime < 60 && localPlayer.matchTime < 60)
                {
                    Debug.LogError("IsValidOpponentWinResult false");
                    return false;
                }
                break;
            case WinReason.WinOnReachTarget:
                if ((winPlayer.matchTime < 300 && localPlayer.matchTime < 300) || winPlayer.wave < PvPLevelGenerator.TARGET_MAX_WAVE)
                {
                    Debug.LogError("IsValidOpponentWinResult false");
                    return false;
                }
                break;
        }

        return true;
    }

    public override void OnGameFlowEvent(PvPGameFlowEvent eventType)
    {
        string strMsg = string.Empty;

        BPDebug.LogMessage("OnGameFlowEvent: " + eventType.ToString(), false);
        switch (eventType)
        {
            // Both events hide the local ship, then show a disconnected dialog whose second
            // callback leaves the room.
            case PvPGameFlowEvent.Disconnected:
            case PvPGameFlowEvent.MatchEndedWhileInBackground:
                Player player = GameObject.FindObjectOfType<Player>();
                if (player != null)
                {
                    player.gameObject.SetActive(false);
                }

                // Each failure branch clears isPvpFullSkill and calls EnableSkinSuperLeague before
                // the player leaves.
                if (ItemManager.isPvpFullSkill)
                {
                    ItemManager.isPvpFullSkill = false;
                    ItemManager.EnableSkinSuperLeague();
                }

                SingletonPopup<DialogConfirm>.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.popup_disconnected), null,
                () =>
                {
                    LeaveRoomAndGoPvPHome();
                });
                break;
            case PvPGameFlowEvent.StartGameFailed:
                if (ItemManager.isPvpFullSkill)
                {
                    ItemManager.isPvpFullSkill = false;
                    ItemManager.EnableSkinSuperLeague();
                }
                strMsg = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_start_game_failed);
                SingletonPopup<DialogConfirm>.Instance.Show(strMsg, null,
                () =>
                {
                    LeaveRoomAndGoPvPHome();
                });
                break;
            case PvPGameFlowEvent.StartGame:
                // From here on, SetData shows real names and marks missing players as
                // disconnected.
                isGameStarted = true;
                // A match entered from chat drops its stored channel info and the default chat
                // subscriptions.
                if (ItemManager.fromChat)
                {
                    ItemManager.pwmChannelInfo = null;                    
                    ChatHandler.Instance.UnsubscribeDefaultChannels();
                }
                LevelManager.Instance.StartEndless();
                break;
            case PvPGameFlowEvent.LoseGame:
                // The two checks run independently, so a slot count that matches neither shows no
                // result screen.
                if (maxPlayer == MAX_PLAYER.PVP2)
                {
                    GameManager.Instance.ShowLoseMulti();
                }
                if (maxPlayer == MAX_PLAYER.PVP4)
                {
                    GameManager.Instance.ShowLosePvP4Player();
                }
                break;
            case PvPGameFlowEvent.WinGame:
                {
                    if (maxPlayer == MAX_PLAYER.PVP2)
                    {
                        GameManager.Instance.ShowWinMulti();
                    }
                    if (maxPlayer == MAX_PLAYER.PVP4)
                    {
                        GameManager.Instance.ShowWinPvP4Player();
                    }
                }
                break;
            case PvPGameFlowEvent.LoadingWaitingRoom:
                if (maxPlayer == MAX_PLAYER.PVP2)
                {
                    WaitScene.Instance.LoadScene("FindMatchMulti");
                }

                if (maxPlayer == MAX_PLAYER.PVP4)
                {
                    WaitScene.Instance.LoadScene("RoomPvP");
                }
                break;
            case PvPGameFlowEvent.WaitOptLoadingTimeOut:
                if (ItemManager.isPvpFullSkill)
                {
                    ItemManager.isPvpFullSkill = false;
                    ItemManager.EnableSkinSuperLeague();
                }
                if (ItemManager.fromChat)
                {
                    ItemManager.pwmChannelInfo = null;
                    ChatHandler.Instance.UnsubscribeDefaultChannels();
                }
                PvPGameConfig currentConfig = PvPGameFlowHandler.Instance.Config;
                // Another match is offered only if the player still holds enough of the bet
                // currency named in the config. The dialog's first callback then calls
                // QuickPlayOther, and the second leaves the room.
                bool requireFindMatchOtherPlayer = (currentConfig.betType == BetType.Gold && Singleton<GoldInapp>.Instance.CheckGold(currentConfig.bet)) ||
                        (currentConfig.betType == BetType.Crystal && Singleton<GoldInapp>.Instance.CheckCrystal(currentConfig.bet));
                if (requireFindMatchOtherPlayer)
                {
                    strMsg = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_wait_one_player_timeout_find);
                    SingletonPopup<DialogConfirm>.Instance.Show(strMsg, () =>
                    {
                        PvPGameFlowHandler.Instance.QuickPlayOther();
                    },
                    () =>
                    {
                        LeaveRoomAndGoPvPHome();
                    });
                }
                else
                {
                    strMsg = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_wait_one_player_timeout);
                    SingletonPopup<DialogConfirm>.Instance.Show(strMsg, null,
                    () =>
                    {
                        LeaveRoomAndGoPvPHome();
                    });
                }

                break;
            case PvPGameFlowEvent.ReplayFailedSomePlayerLeavedRoom:
                if (ItemManager.isPvpFullSkill)
                {
                    ItemManager.isPvpFullSkill = false;
                    ItemManager.EnableSkinSuperLeague();
                }

                strMsg = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.pvp_one_player_left_room);
                SingletonPopup<DialogConfirm>.Instance.Show(strMsg, null,
                () =>
                {
                    LeaveRoomAndGoPvPHome();
                });
                break;
            case PvPGameFlowEvent.LoadGamePlayFaildCauseTimeOut:
                if (ItemManager.isPvpFullSkill)
                {
                    ItemManager.isPvpFullSkill = false;
                    ItemManager.EnableSkinSuperLeague();
                }

                strMsg = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_load_game_timeout);
                SingletonPopup<DialogConfirm>.Instance.Show(strMsg, null,
                () =>
                {
                    LeaveRoomAndGoPvPHome();
                });
                break;
        }
    }

    void LeaveRoomAndGoPvPHome()
    {
        // The EndLessChose scene loads only after LeaveRoom calls back.
        PvPGameFlowHandler.Instance.LeaveRoom(() =>
        {
            WaitScene.Instance.LoadScene("EndLessChose");
        });
    }

    public override void OnCountDownTickEvent(string remainTimeInSeconds)
    {
        // A null or empty value ends the pre-match countdown and clears the label, even while the
        // ending countdown is showing.
        if (string.IsNullOrEmpty(remainTimeInSeconds))
        {
            isCountdownTick = false;
            countDown.text = remainTimeInSeconds;
        }
        else
        {
            // Once the end-of-match countdown has started, non-empty start ticks are ignored, so
            // they cannot replace its text.
            if (isCountdownEndingTick)
                return;

            isCountdownTick = true;
            countDown.text = remainTimeInSeconds;
            Debug.Log("OnCountDownTickEvent ....");
        }
    }
    public override void OnCountDownEndMatchTickEvent(string remainTimeInSeconds)
    {
        // The remaining match time goes to TimeController, not to the countDown label.
        Singleton<TimeController>.Instance.UpdatePvPRemainTime(remainTimeInSeconds);
    }
    
    public override void OnCountDownEndingMatchTickEvent(string remainTimeInSeconds)
    {
        // Ignored while the pre-match countdown is showing, that is, after a non-empty tick and
        // before an empty one.
        if(isCountdownTick)
            return;
            
        isCountdownEndingTick = true;
        countDown.text = remainTimeInSeconds;
        Debug.Log("OnCountDownEndingMatchTickEvent ....");
    }

    public override void OnSomePlayerDataChangeEvent(PvPPlayerData[] listPlayerDatas, DataIn dataPlace)
    {
        // Slot i gets entry i, so listPlayerDatas must have at least as many entries as
        // playerInGames. A null entry is passed on as null.
        for (int i = 0; i < playerInGames.Length; i++)
        {
            if (listPlayerDatas[i] != null)
            {
                playerInGames[i].SetData(listPlayerDatas[i],isGameStarted);
            }
            else
            {
                playerInGames[i].SetData(null,isGameStarted);
            }
        }
    }

    public override void OnSubOrAddBetEvent(int betAmount, BetType type)
    {
        BPDebug.LogMessage("OnSubOrAddBetEvent: betAmount =" + betAmount + "BetType = " + type.ToString(), false);
        // The amount is added as it is, so a negative bet lowers the stored balance. Every type
        // other than Crystal changes Gold.
        if (type == BetType.Crystal)
        {
            PlayerPrefs.SetInt("TotalCrystal", PlayerPrefs.GetInt("TotalCrystal", 0) + betAmount);
        }
        else
        {
            PlayerPrefs.SetInt("Gold", PlayerPrefs.GetInt("Gold", 0) + betAmount);
        }
    }

    public override bool IsFirstHigherSecondResult(PvPPlayerData first, PvPPlayerData second)
    {
        // Ranks by higher wave, then longer waveTime, then shorter matchTime. At wave 5, a
        // waveTime of 20 beats 15; with both equal, a match time of 100 beats 120. Fully equal
        // results return false.
        if (first.wave > second.wave || (first.wave == second.wave && first.waveTime > second.waveTime) ||
            (first.wave == second.wave && first.waveTime == second.waveTime && first.matchTime < second.matchTime))
        {
            return true;
        }

        return false;
    }

    public override void OnChangeLeaderEvent(int positionIndex)
    {
        // The leader marker exists only in the four-player layout. positionIndex selects one of
        // leaderPlayerLayoutPositions and must be within its range.
        if (leaderPlayerLayout != null)
        {
            leaderPlayerLayout.position = leaderPlayerLayoutPositions[positionIndex].position;
        }
    }
}
