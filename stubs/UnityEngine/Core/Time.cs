// Stand-in for Unity's UnityEngine.Time (engine not available here): called members only.
using System.Diagnostics;

namespace UnityEngine
{
    public class Time
    {
        internal const float DefaultFrameTime = 1f / 30f;

        private static readonly Stopwatch s_Clock = Stopwatch.StartNew();
        private static float s_TimeScale = 1f;
        private static float s_FixedDeltaTime = 0.02f;
        private static float s_MaximumDeltaTime = 1f / 3f;
        internal static float s_Time;
        internal static float s_DeltaTime;
        internal static float s_UnscaledTime;
        internal static float s_UnscaledDeltaTime;
        internal static float s_FixedTime;
        internal static float s_FixedUnscaledTime;
        internal static int s_FrameCount;
        internal static float s_LevelLoadTime;
        internal static bool s_InFixedStep;
        internal static double s_ClockOffset;

        internal static void Reset()
        {
            s_TimeScale = 1f;
            s_FixedDeltaTime = 0.02f;
            s_MaximumDeltaTime = 1f / 3f;
            s_Time = 0f;
            s_DeltaTime = 0f;
            s_UnscaledTime = 0f;
            s_UnscaledDeltaTime = 0f;
            s_FixedTime = 0f;
            s_FixedUnscaledTime = 0f;
            s_FrameCount = 0;
            s_LevelLoadTime = 0f;
            s_InFixedStep = false;
            s_ClockOffset = s_Clock.Elapsed.TotalSeconds;
            captureFramerate = 0;
        }

        public static float time
        {
            get { return s_InFixedStep ? s_FixedTime : s_Time; }
        }

        public static float deltaTime
        {
            get { return s_InFixedStep ? s_FixedDeltaTime : s_DeltaTime; }
        }

        public static float unscaledTime
        {
            get { return s_InFixedStep ? s_FixedUnscaledTime : s_UnscaledTime; }
        }

        public static float unscaledDeltaTime
        {
            get { return s_InFixedStep ? s_FixedDeltaTime : s_UnscaledDeltaTime; }
        }


        public static float fixedDeltaTime
        {
            get { return s_FixedDeltaTime; }
            set { s_FixedDeltaTime = value < 0.0001f ? 0.0001f : value; }
        }

        public static float maximumDeltaTime
        {
            get { return s_MaximumDeltaTime; }
            set { s_MaximumDeltaTime = value; }
        }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set
            {
                if (value < 0f)
                {
                    Debug.LogError("Time.timeScale is out of range. The value cannot be less than 0.");
                    return;
                }
                s_TimeScale = value;
            }
        }

        public static int frameCount
        {
            get { return s_FrameCount; }
        }

        public static float timeSinceLevelLoad
        {
            get { return time - s_LevelLoadTime; }
        }

        public static float realtimeSinceStartup
        {
            // Counts real seconds from the last Reset, which moves the clock offset, whereas Unity
            // counts from the start of the application.
            get { return (float)(s_Clock.Elapsed.TotalSeconds - s_ClockOffset); }
        }

        public static int captureFramerate { get; set; }

        // The length of one frame in unscaled seconds.
        internal static float FrameLength
        {
            get { return captureFramerate > 0 ? 1f / captureFramerate : DefaultFrameTime; }
        }
    }
}
