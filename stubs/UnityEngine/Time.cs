// Stand-in for Unity's UnityEngine.Time and UnityEngine.Random: clocks advanced by Host.Frame, and a seeded generator.
using System;

namespace UnityEngine
{
    public static class Time
    {
        // Kept in double so that many small frames add up without drift; Unity exposes floats.
        internal static double now;
        internal static double unscaledNow;
        internal static double fixedNow;
        internal static float frameDelta;
        internal static float unscaledFrameDelta;
        internal static bool inFixedStep;
        internal static int frames;

        private static float _timeScale = 1f;
        private static float _fixedDeltaTime = 0.02f;
        private static float _maximumDeltaTime = 1f / 3f;

        /// <summary>Scaled seconds of the current frame; the fixed step inside FixedUpdate.</summary>
        public static float deltaTime { get { return inFixedStep ? _fixedDeltaTime : frameDelta; } }
        public static float unscaledDeltaTime { get { return unscaledFrameDelta; } }
        public static float time { get { return (float)(inFixedStep ? fixedNow : now); } }
        public static float realtimeSinceStartup { get { return (float)unscaledNow; } }

        public static float timeScale
        {
            get { return _timeScale; }
            set { _timeScale = value < 0f ? 0f : value; }
        }

        public static float fixedDeltaTime
        {
            get { return _fixedDeltaTime; }
            set { _fixedDeltaTime = value > 0.0001f ? value : 0.0001f; }
        }

        public static float maximumDeltaTime
        {
            get { return _maximumDeltaTime; }
            set { _maximumDeltaTime = value; }
        }

        internal static void Reset()
        {
            now = unscaledNow = fixedNow = 0;
            frameDelta = unscaledFrameDelta = 0f;
            inFixedStep = false;
            frames = 0;
            _timeScale = 1f;
            _fixedDeltaTime = 0.02f;
            _maximumDeltaTime = 1f / 3f;
        }
    }

    public static class Random
    {
        internal const int Seed = 12345;
        private static System.Random _rng = new System.Random(Seed);

        /// <summary>From min (inclusive) to max (exclusive); with max below min, from min down to just above max.</summary>
        public static int Range(int min, int max)
        {
            if (max < min) return min - _rng.Next(0, min - max);
            return max > min ? _rng.Next(min, max) : min;
        }

        /// <summary>From min to max, both inclusive.</summary>
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        public static float value { get { return (float)(_rng.Next(0, 1000001) / 1000000.0); } }

        internal static void Reseed() { _rng = new System.Random(Seed); }
    }
}
