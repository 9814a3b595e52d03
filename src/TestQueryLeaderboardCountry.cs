using System;
using System.Collections.Generic;
using AbiClientLib;
using AbiClientLib.Data;
using AbiClientLib.Message.Impl;
using UnityEngine;

/// <summary>
/// Asks the game server for the board of the player's country: the players of the global board
/// whose server profile names the device's country, and the player's own record.
/// </summary>
public class TestQueryLeaderboardCountry : MonoBehaviour
{
    /// <summary>The country board, best first.</summary>
    public static EventGame[] board = new EventGame[0];

    public void RequestLeaderBoardCountry(Action<bool> result, Action<string> error)
    {
        PvPRankUser me = TestQueryLeaderboard.Me();
        string country = TSingleton<FlagManager>.Instance.GetMyContryCode();
        ProfileBehaviour profiles = GetComponent<ProfileBehaviour>();
        if (profiles == null) profiles = gameObject.AddComponent<ProfileBehaviour>();
        Singleton<RequestMananger>.Instance.QueryPvPLeaderboardBehaviour.RequestLeaderboard(true, me, (scores, rank) =>
        {
            if (scores == null)
            {
                error("The leaderboard did not answer");
                return;
            }
            List<PvPUserScore> players = new List<PvPUserScore>();
            players.Add(new PvPUserScore { userId = me.userId, nickname = me.nickname, pvpPoint = me.pvpPoint, stars = me.stars });
            int pending = scores.Count + 1;
            Action answered = () =>
            {
                if (--pending > 0) return;
                players.Sort((x, y) => y.pvpPoint.CompareTo(x.pvpPoint));
                List<EventGame> rows = new List<EventGame>();
                foreach (PvPUserScore player in players)
                    rows.Add(TestQueryLeaderboard.Row(rows.Count + 1, player.nickname, player.userId, player.pvpPoint));
                board = rows.ToArray();
                result(true);
            };
            foreach (PvPUserScore score in scores)
            {
                if (string.IsNullOrEmpty(score.userId) || score.userId == me.userId)
                {
                    answered();
                    continue;
                }
                profiles.RequestData(score.userId, response =>
                {
                    if (response != null && response.user.idCountry == country) players.Add(score);
                    answered();
                });
            }
            answered();
        });
    }
}
