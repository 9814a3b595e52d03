/*
 * Starts the PvP connection on entering the mode, hides floating cross-promotion ads, and routes
 * flow events to the waiting-room or Home scene. Ref points to the most recently woken instance.
 */
using UnityEngine;
using UnityEngine.UI;
using ABIPlugins;

public class PvPModeManager : PvPRoomMonoBehaviour 
{
    public static PvPModeManager Ref;

    public ToggleGroup chatToggleGroup;

    void Start()
    {
        PvPGameFlowHandler.Instance.Connect();
        CrossAdsManager.Instance.HideFloatAds();
    }

    void Awake()
    {
        // Assigned in Awake, so Ref is set before this object's Start calls Connect.
        Ref = this;
    }

    public override void OnGameFlowEvent(PvPGameFlowEvent eventType)
    {
        BPDebug.LogMessage("OnGameFlowEvent: " + eventType.ToString(), false);
        switch (eventType)
        {
            case PvPGameFlowEvent.LoadingWaitingRoom:
                {
                    // Unlike the match scene, this picks the mode from ItemManager.maxPlayer
                    // rather than from a slot count.
                    if (ItemManager.maxPlayer == MAX_PLAYER.PVP2)
                    {
                        WaitScene.Instance.LoadScene("FindMatchMulti");
                    }

                    if (ItemManager.maxPlayer == MAX_PLAYER.PVP4)
                    {
                        WaitScene.Instance.LoadScene("RoomPvP");
                    }
                }
                break;
            case PvPGameFlowEvent.ReplayFailedSomePlayerLeavedRoom:
                {
                    // A failed replay leaves the room and returns to Home without showing a
                    // dialog.
                    PvPGameFlowHandler.Instance.LeaveRoom(() =>
                    {
                        WaitScene.Instance.LoadScene("Home");
                    });
                }
                break;
        }
    }
}
