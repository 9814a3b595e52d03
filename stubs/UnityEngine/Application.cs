// Stand-in for the Unity engine's Application, Screen and Input. The device is an Android phone
// that can reach the (stand-in) services; keys are pressed by the host's typed input.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, Android = 11 }
    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage { English = 10 }

    public static class Application
    {
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static string identifier { get { return "com.game.spaceshooter"; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL " + url);
        }

        public static void Quit() { Engine.QuitRequested = true; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>(), held = new HashSet<KeyCode>();
        static readonly List<KeyCode> queued = new List<KeyCode>();

        public static bool multiTouchEnabled { get; set; } = true;

        /// <summary>The host presses a key: down in the next frame, up in the frame after.</summary>
        public static void Press(KeyCode key) { queued.Add(key); }

        internal static void BeginFrame()
        {
            up.Clear();
            foreach (var k in held) up.Add(k);
            held.Clear();
            down.Clear();
            foreach (var k in queued) { down.Add(k); held.Add(k); }
            queued.Clear();
        }

        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
    }
}
