using System;
using System.Linq;
using AbiClientLib;
using AbiClientLib.Data;
using UnityEngine;

/// <summary>
/// The player's PvP leaderboard id, and the leaderboard read the game once made from Firebase.
/// This port has no Firebase database, so the board is the game server's.
/// </summary>
public class FiBPvPLeaderBoard
{
    private const string KeyUserId = "PvPLeaderboardId";

    /// <summary>Gives the id kept in PlayerPrefs, made at random the first time.</summary>
    public static void GetOrRandomUserId(ref string userId)
    {
        userId = PlayerPrefs.GetString(KeyUserId, string.Empty);
        if (userId == string.Empty)
        {
            userId = Guid.NewGuid().ToString("N");
            PlayerPrefs.SetString(KeyUserId, userId);
        }
    }

    /// <summary>
    /// Answers the top of the board (all players, or those of the user's badge) and its lowest
    /// points. The request sends the user's record, as every leaderboard request does.
    /// </summary>
    public void ReadPvPLeaderboard(PvPRankUser user, bool globalTab, bool update, Action<PvPRankUser[], int> onRead)
    {
        Singleton<RequestMananger>.Instance.QueryPvPLeaderboardBehaviour.RequestLeaderboard(globalTab, user, (scores, rank) =>
        {
            PvPRankUser[] topUsers = scores.Select(s => new PvPRankUser { userId = s.userId, nickname = s.nickname, pvpPoint = s.pvpPoint, stars = s.stars }).ToArray();
            onRead(topUsers, topUsers.Length == 0 ? 0 : topUsers.Min(u => u.pvpPoint));
        });
    }
}
