// Part of the stand-in for the Unity engine: float maths and random numbers.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = PI / 180f;
        public const float Rad2Deg = 180f / PI;

        public static float Min(float a, float b) { return a < b ? a : b; }
        public static int Min(int a, int b) { return a < b ? a : b; }
        public static float Max(float a, float b) { return a > b ? a : b; }
        public static int Max(int a, int b) { return a > b ? a : b; }
        public static float Abs(float f) { return Math.Abs(f); }
        public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
        public static int Clamp(int v, int min, int max) { return v < min ? min : v > max ? max : v; }
        public static float Clamp01(float v) { return v < 0 ? 0 : v > 1 ? 1 : v; }
        public static float Floor(float f) { return (float)Math.Floor(f); }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
    }

    public static class Random
    {
        static System.Random rng = new System.Random();

        /// <summary>
        /// Write-only here, and System.Random gives other sequences than Unity's generator for the
        /// same seed.
        /// </summary>
        public static int seed { set { rng = new System.Random(value); } }

        // Integer range: max is excluded.
        public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }

        // Float range: both ends included.
        public static float Range(float min, float max) { return min + (max - min) * (float)(rng.Next(0, 16777217) / 16777216.0); }
    }
}
