// Stand-in for Unity's Time (frame clock: advances one frame step of 1/targetFrameRate per engine frame).
namespace UnityEngine
{
    public static class Time
    {
        internal static float s_Time;
        internal static float s_UnscaledTime;
        internal static int s_FrameCount;
        private static float s_TimeScale = 1f;

        /// <summary>Length of one frame: 1/Application.targetFrameRate (30 per second when unset).</summary>
        internal static float FrameStep
        {
            get
            {
                int rate = Application.targetFrameRate;
                return 1f / (rate > 0 ? rate : 30);
            }
        }

        /// <summary>Scaled seconds at the start of this frame.</summary>
        public static float time { get { return s_Time; } }

        public static float deltaTime { get { return FrameStep * s_TimeScale; } }

        public static float unscaledDeltaTime { get { return FrameStep; } }

        public static float realtimeSinceStartup { get { return s_UnscaledTime; } }

        public static int frameCount { get { return s_FrameCount; } }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = value < 0f ? 0f : value; }
        }

        internal static void Advance()
        {
            s_Time += deltaTime;
            s_UnscaledTime += FrameStep;
            s_FrameCount++;
        }

        internal static void Reset()
        {
            s_Time = 0f;
            s_UnscaledTime = 0f;
            s_FrameCount = 0;
            s_TimeScale = 1f;
        }
    }
}
