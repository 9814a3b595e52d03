// Stand-in for the maker's client library for the game server (AbiClientLib): the client's
// requests, answered at once by the in-process GameServer from what was submitted.
using System;
using System.Collections.Generic;
using System.Linq;
using AbiClientLib.Data;
using AbiClientLib.Message.Impl;
using UnityEngine;

namespace AbiClientLib
{
    public class RequestMananger : MonoBehaviour
    {
        public ReadTournamentConfig ReadTournamentConfig { get; } = new ReadTournamentConfig();
        public PvPBalanceTrafficBehaviour PvPBalanceTrafficBehaviour1Vs1 { get; } = new PvPBalanceTrafficBehaviour();
        public PvPBalanceTrafficBehaviour PvPBalanceTrafficBehaviour1Vs3 { get; } = new PvPBalanceTrafficBehaviour();
        public QueryPvPLeaderboardBehaviour QueryPvPLeaderboardBehaviour { get; } = new QueryPvPLeaderboardBehaviour();
        public UpdatePvPLeaderboardBehaviour UpdatePvPLeaderboardBehaviour { get; } = new UpdatePvPLeaderboardBehaviour();
    }

    public class ReadTournamentConfig
    {
        /// <summary>The server has a tournament with no settings the game reads and no rewards listed.</summary>
        public void ReadConfig(Action<TournamentConfig, TournamentReward[]> callback)
        {
            callback(new TournamentConfig(), new TournamentReward[0]);
        }
    }

    public class PvPBalanceTrafficBehaviour
    {
        /// <summary>The server balances no traffic: it names no room (-1), so the game picks one by its own rule.</summary>
        public void Request(int cp, int mode, string userId, Action<int> callback)
        {
            callback(-1);
        }
    }

    public class QueryPvPLeaderboardBehaviour
    {
        /// <summary>Submits me, then answers the top of the board (all players, or those of my
        /// badge) and my place on it.</summary>
        public void RequestLeaderboard(bool globalTab, PvPRankUser me, Action<List<PvPUserScore>, string> callback)
        {
            GameServer.scores[me.id] = me;
            int rank = GameServer.Tab(globalTab, me.badge).Count(u => u.pvpPoint > me.pvpPoint) + 1;
            callback(GameServer.Top(globalTab, me.badge).Select(u => new PvPUserScore
            {
                userId = u.userId,
                nickname = u.nickname,
                pvpPoint = u.pvpPoint,
                stars = u.stars
            }).ToList(), rank.ToString());
        }
    }

    public class UpdatePvPLeaderboardBehaviour
    {
        /// <summary>Keeps the record under its id, replacing the one sent before.</summary>
        public void UpdateUserData(PvPRankUser user, Action<bool> callback)
        {
            GameServer.scores[user.id] = user;
            if (callback != null) callback(true);
        }
    }

    /// <summary>On a ranking row: asks the server for a player's profile.</summary>
    public class ProfileBehaviour : MonoBehaviour
    {
        /// <summary>Answers the profile submitted for that Facebook id, or null where there is none.</summary>
        public void RequestData(string facebookId, Action<GetUserScoreResponse> callback)
        {
            UserProfile user;
            callback(GameServer.profiles.TryGetValue(facebookId, out user) ? new GetUserScoreResponse { user = user } : null);
        }
    }
}
