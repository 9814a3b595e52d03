using UnityEngine;

/// <summary>
/// Base of the scripts that follow a PvP room from the menus and the waiting room: while enabled
/// it is registered with PvPGameFlowHandler, which asks it for the local player's data and the
/// level data and tells it the flow, the players' data and the stakes.
/// </summary>
public class PvPRoomMonoBehaviour : MonoBehaviour
{
    public virtual void OnEnable()
    {
        PvPGameFlowHandler.Instance.Register(this);
    }

    public virtual void OnDisable()
    {
        PvPGameFlowHandler.Instance.Unregister(this);
    }

    public virtual string CreateLevelData()
    {
        return string.Empty;
    }

    public virtual PvPPlayerData InitLocalPlayerData()
    {
        return new PvPPlayerData();
    }

    public virtual void OnReceivedSyncLevelDataEvent(string jsonLevelData)
    {
    }

    public virtual void OnSomePlayerDataChangeEvent(PvPPlayerData[] listPlayerDatas, DataIn dataPlace)
    {
    }

    public virtual void OnSubOrAddBetEvent(int betAmount, BetType type)
    {
    }

    public virtual void OnGameFlowEvent(PvPGameFlowEvent eventType)
    {
    }
}
