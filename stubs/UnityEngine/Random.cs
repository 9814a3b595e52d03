// Stand-in for the Unity engine's Random, over System.Random.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();

        /// <summary>An int from min up to max, max excluded (min when the two are equal, the bounds swapped when max is below min).</summary>
        public static int Range(int min, int max) { return max == min ? min : max < min ? rng.Next(max, min) : rng.Next(min, max); }

        /// <summary>A float from min to max, both included.</summary>
        public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }

        public static float value { get { return (float)rng.NextDouble(); } }

        public static Vector2 insideUnitCircle
        {
            get
            {
                float a = Range(0f, Mathf.PI * 2f), r = Mathf.Sqrt(value);
                return new Vector2(Mathf.Cos(a) * r, Mathf.Sin(a) * r);
            }
        }
    }
}
