using System;
using UnityEngine;

/// <summary>
/// The event leaderboard kept in the Firebase database. No database is reachable here, so the
/// board holds the one record the game knows: the player's own.
/// </summary>
public class FirebaseManager : Singleton<FirebaseManager>
{
    /// <summary>Whether the leaderboard screen waits for the top 30 before it opens: it does.</summary>
    public static bool GEttop30 = true;

    /// <summary>Fills GAMESTATE.EV with the running event's top 30 by event coins.</summary>
    public void Gettop30scorebylive(Action<bool> callback)
    {
        GAMESTATE.EV = new EventGame[]
        {
            new EventGame(1, GAMESTATE.name, GAMESTATE.user_id,
                PlayerPrefs.GetInt("Level" + GAMESTATE.nameEvent, 0), PlayerPrefs.GetInt("coin" + GAMESTATE.nameEvent, 0))
        };
        callback(true);
    }
}
