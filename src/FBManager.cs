using System;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

/// <summary>
/// The game's side of Facebook: the log-in, the app and purchase events, and the room-code
/// message. The events are written to the console.
/// </summary>
public class FBManager : SingletonGame<FBManager>
{
    public bool isLogin
    {
        get { return FB.IsLoggedIn; }
    }

    /// <summary>Logs in and answers whether the player is logged in; the session's user becomes the game's user.</summary>
    public void OnLoginClick(Action<bool> callback = null)
    {
        FB.LogInWithReadPermissions(new List<string> { "public_profile", "user_friends" }, result =>
        {
            if (FB.IsLoggedIn) GAMESTATE.user_id = result.AccessToken.UserId;
            if (callback != null) callback(FB.IsLoggedIn);
        });
    }

    public void PutEventFB(string eventName, float value, Dictionary<string, object> parameters = null)
    {
        string details = parameters == null ? "" : " " + string.Join(", ", parameters);
        Debug.Log("Facebook event " + eventName + " " + value + details);
    }

    public void PushPurchaseEventFB(float price, string currency, string productId, string description)
    {
        Debug.Log("Facebook purchase " + productId + " (" + description + ") " + price + " " + currency);
    }

    /// <summary>Shares the code of the room the player waits in, and its stake.</summary>
    public void shareMessage(int roomCode, int bet)
    {
        Singleton<Share>.Instance.ShareScreenshotWithText("Join my room! Room code " + roomCode + ", stake " + bet + ".");
    }
}
