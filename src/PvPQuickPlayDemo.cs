/*
 * Starts a quick match without any user input. On start it connects through PvPGameFlowHandler and
 * at once requests quick play with a fixed config: room filter 4, two players, and a stake of 100
 * crystals. It then loads the Upgrade scene when the waiting room should load, and after a failed
 * replay it leaves the room and goes Home.
 */
using UnityEngine;

public class PvPQuickPlayDemo : PvPRoomMonoBehaviour
{
    void Start()
    {
        TSingleton<PvPGameFlowHandler>.Instance.Connect();
        this.OnClickQuickPlay();
    }

    public void OnClickQuickPlay()
    {
        PvPGameConfig config = new PvPGameConfig();
        config.roomFilters = new int[] { 4 };
        config.maxPlayer = MAX_PLAYER.PVP2;
        config.bet = 100;
        config.betType = BetType.Crystal;
        TSingleton<PvPGameFlowHandler>.Instance.QuickPlay(config);
    }

    public override void OnGameFlowEvent(PvPGameFlowEvent eventType)
    {
        BPDebug.LogMessage("OnGameFlowEvent: " + eventType.ToString());
        switch (eventType)
        {
            case PvPGameFlowEvent.LoadingWaitingRoom:
                Singleton<WaitScene>.Instance.LoadScene("Upgrade");
                break;

            case PvPGameFlowEvent.ReplayFailedSomePlayerLeavedRoom:
                // Home is loaded inside the LeaveRoom callback rather than right away.
                TSingleton<PvPGameFlowHandler>.Instance.LeaveRoom(() =>
                {
                    Singleton<WaitScene>.Instance.LoadScene("Home");
                });
                break;
            default:
                break;
        }
    }
}
