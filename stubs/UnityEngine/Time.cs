// Stand-in for the game engine's Time: game time advanced by EngineLoop.Frame in fixed steps.
namespace UnityEngine
{
    /// <summary>Nothing scales time here, so game time and real time are one: frames times the frame step.</summary>
    public static class Time
    {
        private static double _time;

        public static float time
        {
            get { return (float)_time; }
        }

        public static float deltaTime { get; private set; }

        /// <summary>deltaTime, as nothing scales time.</summary>
        public static float unscaledDeltaTime
        {
            get { return deltaTime; }
        }

        /// <summary>deltaTime; there is no frame-rate jitter to smooth.</summary>
        public static float smoothDeltaTime
        {
            get { return deltaTime; }
        }

        public static float realtimeSinceStartup
        {
            get { return time; }
        }

        public static int frameCount { get; private set; }

        public static int renderedFrameCount
        {
            get { return frameCount; }
        }

        public static float timeScale
        {
            get { return 1f; }
        }

        internal static void Advance(float step)
        {
            frameCount++;
            deltaTime = step;
            _time += step;
        }

        internal static void Reset()
        {
            _time = 0;
            deltaTime = 0f;
            frameCount = 0;
        }
    }
}
