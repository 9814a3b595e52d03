// Stand-in for the Facebook SDK for Unity (Facebook.Unity), a sign-in service that is not here.
// Nobody is logged in until the game asks for a log-in; a log-in then succeeds with a session for
// this device's player: an id for this device and the saved NameUser as the name. Graph calls
// answer from that session: the player's own record, which has no picture, and nobody else's (the
// player has no friends); before a log-in they answer with an error. Invites answer with an error:
// there is no Facebook app on this device.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET }

    public interface IResult
    {
        string Error { get; }
    }

    public interface IGraphResult : IResult
    {
        Texture2D Texture { get; }
    }

    public interface IAppInviteResult : IResult { }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }

        public string UserId { get; internal set; }
    }

    public static class FB
    {
        class Result : IGraphResult, IAppInviteResult, ILoginResult
        {
            public string Error { get; set; }
            public Texture2D Texture { get { return null; } }
            public AccessToken AccessToken { get; set; }
        }

        /// <summary>The app id set by FB.Init, which nothing calls here.</summary>
        public static string AppId { get; }

        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        /// <summary>Logs this device's player in: the id is the device's, the same on every run.</summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            ulong hash = 14695981039346656037UL;
            foreach (char c in Environment.MachineName) hash = (hash ^ c) * 1099511628211UL;
            AccessToken.CurrentAccessToken = new AccessToken { UserId = (hash % 1000000000000000UL).ToString() };
            Debug.Log("Facebook: logged in as " + PlayerPrefs.GetString("NameUser", "NoName") + " (" + AccessToken.CurrentAccessToken.UserId + ")");
            callback?.Invoke(new Result { AccessToken = AccessToken.CurrentAccessToken });
        }

        /// <summary>A query about "/{id}/...": the session's own player has no picture; no one else is known.</summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, IDictionary<string, string> formData = null)
        {
            string error = null;
            if (!IsLoggedIn) error = "Not logged in to Facebook";
            else if (!query.StartsWith("/" + AccessToken.CurrentAccessToken.UserId + "/")) error = "Unknown user: not a friend";
            Debug.Log("Facebook: " + method + " " + query + ": " + (error ?? "no picture"));
            callback?.Invoke(new Result { Error = error });
        }

        public static class Mobile
        {
            public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl = null, FacebookDelegate<IAppInviteResult> callback = null)
            {
                Debug.Log("Facebook: invite " + appLinkUrl + ": no Facebook app on this device");
                callback?.Invoke(new Result { Error = "No Facebook app on this device" });
            }
        }
    }
}
