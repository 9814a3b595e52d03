// Stand-in for the Facebook SDK for Unity (Facebook.Unity). There is no Facebook on this device:
// nobody is logged in (a log-in is always cancelled, so there is no access token), and every Graph
// call or invite answers its callback with an error.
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

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; }

        public string UserId { get; }
    }

    public static class FB
    {
        class ErrorResult : IGraphResult, IAppInviteResult
        {
            public ErrorResult(string error) { Error = error; }
            public string Error { get; }
            public Texture2D Texture { get { return null; } }
        }

        /// <summary>The app id set by FB.Init, which nothing calls here.</summary>
        public static string AppId { get; }

        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, IDictionary<string, string> formData = null)
        {
            Debug.Log("Facebook: " + method + " " + query + ": not logged in");
            callback?.Invoke(new ErrorResult("Not logged in to Facebook"));
        }

        public static class Mobile
        {
            public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl = null, FacebookDelegate<IAppInviteResult> callback = null)
            {
                Debug.Log("Facebook: invite " + appLinkUrl + ": no Facebook app on this device");
                callback?.Invoke(new ErrorResult("No Facebook app on this device"));
            }
        }
    }
}
