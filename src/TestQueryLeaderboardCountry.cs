using System;
using AbiClientLib;
using UnityEngine;

/// <summary>
/// Asks the game server for the board of the player's country, sending the player's record; the
/// screen shows the global board (GAMESTATE.EV), so only the answer's arrival is used.
/// </summary>
public class TestQueryLeaderboardCountry : MonoBehaviour
{
    public void RequestLeaderBoardCountry(Action<bool> result, Action<string> error)
    {
        Singleton<RequestMananger>.Instance.QueryPvPLeaderboardBehaviour.RequestLeaderboard(true, TestQueryLeaderboard.Me(), (scores, rank) =>
        {
            if (scores == null)
            {
                error("The leaderboard did not answer");
                return;
            }
            result(true);
        });
    }
}
