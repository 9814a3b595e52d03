using UnityEngine;

/// <summary>
/// Base of the game scene's manager: while enabled it is registered with PvPGameFlowHandler,
/// which judges the match through its result checks and tells it the flow, the countdowns, the
/// players' data, the stakes and the leader.
/// </summary>
public class PvPGameMonoBehaviour : MonoBehaviour
{
    public virtual void OnEnable()
    {
        PvPGameFlowHandler.Instance.Register(this);
    }

    public virtual void OnDisable()
    {
        PvPGameFlowHandler.Instance.Unregister(this);
    }

    public virtual bool IsLoseSoFarCompareWithLeader(PvPPlayerData player, PvPPlayerData leader)
    {
        return false;
    }

    public virtual bool IsValidOpponentWinResult(PvPPlayerData winPlayer, PvPPlayerData localPlayer)
    {
        return true;
    }

    public virtual bool IsFirstHigherSecondResult(PvPPlayerData first, PvPPlayerData second)
    {
        return first.wave > second.wave;
    }

    public virtual void OnGameFlowEvent(PvPGameFlowEvent eventType)
    {
    }

    public virtual void OnCountDownTickEvent(string remainTimeInSeconds)
    {
    }

    public virtual void OnCountDownEndMatchTickEvent(string remainTimeInSeconds)
    {
    }

    public virtual void OnCountDownEndingMatchTickEvent(string remainTimeInSeconds)
    {
    }

    public virtual void OnSomePlayerDataChangeEvent(PvPPlayerData[] listPlayerDatas, DataIn dataPlace)
    {
    }

    public virtual void OnSubOrAddBetEvent(int betAmount, BetType type)
    {
    }

    public virtual void OnChangeLeaderEvent(int positionIndex)
    {
    }
}
