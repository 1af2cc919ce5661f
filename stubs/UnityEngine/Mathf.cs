// Stand-in for the Unity engine: Mathf and Random (seeded from GAME_RANDOM_SEED, default 1, so runs repeat).
using System;
using System.Linq;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = PI / 180f;
        public const float Rad2Deg = 180f / PI;
        public const float Infinity = float.PositiveInfinity;
        public static float Abs(float f) { return Math.Abs(f); }
        public static int Abs(int i) { return Math.Abs(i); }
        public static int Min(int a, int b) { return a < b ? a : b; }
        public static float Max(float a, float b) { return a > b ? a : b; }
        public static int Max(int a, int b) { return a > b ? a : b; }
        public static int Min(params int[] values) { return values.Length == 0 ? 0 : values.Min(); }
        public static int Max(params int[] values) { return values.Length == 0 ? 0 : values.Max(); }
        public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
        public static float Clamp01(float v) { return Clamp(v, 0f, 1f); }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
        public static float Round(float f) { return (float)Math.Round(f); }
        public static float Sin(float f) { return (float)Math.Sin(f); }
        public static float Cos(float f) { return (float)Math.Cos(f); }
    }

    public static class Random
    {
        static System.Random rng = NewRng();
        static System.Random NewRng()
        {
            return new System.Random(int.TryParse(Environment.GetEnvironmentVariable("GAME_RANDOM_SEED"), out int s) ? s : 1);
        }
        internal static void Reset() { rng = NewRng(); }
        public static int seed { set { rng = new System.Random(value); } }
        public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
        /// <summary>
        /// NextDouble stays below 1, so the result never reaches max, whereas Unity's float Range
        /// can return max.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
        /// <summary>
        /// This never returns 1, whereas Unity's value range includes 1.
        /// </summary>
        public static float value { get { return (float)rng.NextDouble(); } }
    }
}
