using System;
using System.Collections.Generic;
using AbiClientLib;
using AbiClientLib.Data;
using AbiClientLib.Message.Impl;
using UnityEngine;

/// <summary>Asks the game server for the global leaderboard (sending the player's record) and keeps it in GAMESTATE.EV.</summary>
public class TestQueryLeaderboard : MonoBehaviour
{
    public void RequestLeaderBoardGlobal(Action<bool> result, Action<string> error)
    {
        Singleton<RequestMananger>.Instance.QueryPvPLeaderboardBehaviour.RequestLeaderboard(true, Me(), (scores, rank) =>
        {
            if (scores == null)
            {
                error("The leaderboard did not answer");
                return;
            }
            List<EventGame> rows = new List<EventGame>();
            foreach (PvPUserScore score in scores)
                rows.Add(Row(rows.Count + 1, score.nickname, score.userId, score.pvpPoint));
            GAMESTATE.EV = rows.ToArray();
            result(true);
        });
    }

    internal static PvPRankUser Me()
    {
        PvPRankUser me = UIPVPRanking.OwnerRank();
        me.nickname = GAMESTATE.name;
        return me;
    }

    /// <summary>A board row: level is the PvP level of the points, coins are the points.</summary>
    internal static EventGame Row(int rank, string nickname, string userId, int pvpPoint)
    {
        return new EventGame(rank, nickname, userId, RoomManager.GetLevelPvP(pvpPoint), pvpPoint);
    }
}
