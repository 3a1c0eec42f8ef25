// Stand-in for the Unity engine (UnityEngine.Time, Random): deterministic frame time driven by EngineLoop, and a
// seedable xorshift generator with the engine's Range rules (int: max exclusive; float: both ends inclusive).
using System;

namespace UnityEngine
{
    public static class Time
    {
        internal static double s_Time;
        internal static double s_UnscaledTime;
        internal static double s_FixedTime;
        internal static float s_DeltaTime;
        internal static float s_UnscaledDeltaTime;
        internal static float s_FixedDeltaTime = 0.02f;
        internal static float s_TimeScale = 1f;
        internal static int s_FrameCount;
        internal static bool s_InFixedStep;

        public static float time => (float)(s_InFixedStep ? s_FixedTime : s_Time);
        public static float deltaTime => s_InFixedStep ? s_FixedDeltaTime : s_DeltaTime;
        public static float unscaledTime => (float)s_UnscaledTime;
        public static float unscaledDeltaTime => s_UnscaledDeltaTime;
        /// <summary>
        /// This stub gives the unscaled frame clock, so the value stays the same within a frame,
        /// unlike Unity, where realtimeSinceStartup reads the real clock and keeps advancing during
        /// a frame.
        /// </summary>
        public static float realtimeSinceStartup => (float)s_UnscaledTime;
        public static int frameCount => s_FrameCount;

        public static float fixedDeltaTime
        {
            get => s_FixedDeltaTime;
            set => s_FixedDeltaTime = Math.Max(0.0001f, value);
        }

        public static float timeScale
        {
            get => s_TimeScale;
            set
            {
                if (value < 0f) throw new ArgumentException("Time.timeScale can't be negative.");
                s_TimeScale = value;
            }
        }

        internal static void BeginFrame(float frameTime)
        {
            s_FrameCount++;
            s_UnscaledDeltaTime = frameTime;
            s_DeltaTime = frameTime * s_TimeScale;
            s_UnscaledTime += frameTime;
            s_Time += s_DeltaTime;
        }

        internal static void ResetTime()
        {
            s_Time = s_UnscaledTime = s_FixedTime = 0;
            s_DeltaTime = s_UnscaledDeltaTime = 0f;
            s_FixedDeltaTime = 0.02f;
            s_TimeScale = 1f;
            s_FrameCount = 0;
            s_InFixedStep = false;
        }
    }

    public static class Random
    {
        [Serializable]
        public struct State
        {
            [SerializeField] internal int s0;
            [SerializeField] internal int s1;
            [SerializeField] internal int s2;
            [SerializeField] internal int s3;
        }

        private static uint s_X, s_Y, s_Z, s_W;

        static Random() { InitState(0); }

        public static void InitState(int seed)
        {
            uint s = (uint)seed;
            s_X = s;
            s_Y = s_X * 1812433253u + 1u;
            s_Z = s_Y * 1812433253u + 1u;
            s_W = s_Z * 1812433253u + 1u;
        }

        public static State state
        {
            get => new State { s0 = (int)s_X, s1 = (int)s_Y, s2 = (int)s_Z, s3 = (int)s_W };
            set { s_X = (uint)value.s0; s_Y = (uint)value.s1; s_Z = (uint)value.s2; s_W = (uint)value.s3; }
        }

        private static uint NextUInt()
        {
            uint t = s_X ^ (s_X << 11);
            s_X = s_Y;
            s_Y = s_Z;
            s_Z = s_W;
            s_W = s_W ^ (s_W >> 19) ^ t ^ (t >> 8);
            return s_W;
        }

        // In [0, 1], both ends included.
        public static float value => (NextUInt() & 0x7FFFFFu) / (float)0x7FFFFF;

        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive) return minInclusive;
            if (maxExclusive > minInclusive) return (int)(minInclusive + (long)(NextUInt() % (uint)((long)maxExclusive - minInclusive)));
            return (int)(minInclusive - (long)(NextUInt() % (uint)((long)minInclusive - maxExclusive)));
        }
    }
}
