// Stand-in for the Unity engine's Application, Screen and Input. The device is an Android phone
// that can reach the (stand-in) services; keys are pressed by the host's typed input.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage { English = 10, Vietnamese = 39, Unknown = 42 }

    public static class Application
    {
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static string identifier { get { return "com.game.spaceshooter"; } }
        public static string version { get { return "1.0"; } }
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return true; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        public static string persistentDataPath { get { return System.IO.Path.GetTempPath(); } }
        public static int targetFrameRate { get; set; }
        public static bool runInBackground { get; set; }

        /// <summary>The pages the game asked to open, in order.</summary>
        public static readonly List<string> OpenedUrls = new List<string>();

        public static void OpenURL(string url)
        {
            OpenedUrls.Add(url);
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
        public static float dpi { get { return 420f; } }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Home = 278, Menu = 319, Mouse0 = 323
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>(), held = new HashSet<KeyCode>();
        static readonly List<KeyCode> queued = new List<KeyCode>();

        public static bool multiTouchEnabled { get; set; } = true;
        public static Vector3 mousePosition { get; set; }
        public static int touchCount { get { return 0; } }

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

        internal static void Reset() { down.Clear(); up.Clear(); held.Clear(); queued.Clear(); }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return false; }
        public static bool GetMouseButtonUp(int button) { return false; }
        public static bool GetMouseButton(int button) { return false; }
    }
}
