using System;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

/// <summary>
/// The game's side of Facebook: the log-in, the app and purchase events, and the room-code
/// message. The SDK here has no log-in and no event log: a session is only ever the one the SDK
/// already holds, and the events are written to the console.
/// </summary>
public class FBManager : SingletonGame<FBManager>
{
    public bool isLogin
    {
        get { return FB.IsLoggedIn; }
    }

    /// <summary>Answers whether the player is logged in; with a session, its user becomes the game's user.</summary>
    public void OnLoginClick(Action<bool> callback = null)
    {
        if (FB.IsLoggedIn) GAMESTATE.user_id = AccessToken.CurrentAccessToken.UserId;
        if (callback != null) callback(FB.IsLoggedIn);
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
