// Stand-in for the Unity engine's Time: a simulated clock that the frame loop advances.
namespace UnityEngine
{
    public static class Time
    {
        static float scale = 1f;
        static double scaled, unscaled;

        public static float time { get { return (float)scaled; } }
        public static float unscaledTime { get { return (float)unscaled; } }
        /// <summary>
        /// This is the same as unscaledTime here, so it moves only when the frame loop advances;
        /// Unity's reads the real clock and changes within a frame.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }
        public static float timeScale { get { return scale; } set { scale = value < 0f ? 0f : value; } }

        internal static void Advance(float seconds)
        {
            frameCount++;
            unscaledDeltaTime = seconds;
            unscaled += seconds;
            deltaTime = seconds * scale;
            scaled += deltaTime;
        }
    }
}
