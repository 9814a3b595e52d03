/*
 * On start, only fires LoadRoomCompleted through the flow handler, with a null payload.
 */
using UnityEngine;

public class PvPWaitRoomDemo : PvPRoomMonoBehaviour
{
    void Start()
    {
        TSingleton<PvPGameFlowHandler>.Instance.FireGameEvent(PvPSyncDataCode.LoadRoomCompleted, null);
    }
}
