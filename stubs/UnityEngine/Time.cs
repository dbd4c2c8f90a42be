// Stand-in for the game engine's Time: game time advanced by EngineLoop.Frame in fixed steps.
namespace UnityEngine
{
    public static class Time
    {
        private static double _time;
        private static double _realtime;

        /// <summary>Game time in seconds, scaled by timeScale.</summary>
        public static float time
        {
            get { return (float)_time; }
        }

        public static float deltaTime { get; private set; }

        /// <summary>deltaTime; there is no frame-rate jitter to smooth.</summary>
        public static float smoothDeltaTime
        {
            get { return deltaTime; }
        }

        /// <summary>Unscaled game time: frames times the frame step, so runs repeat exactly.</summary>
        public static float realtimeSinceStartup
        {
            get { return (float)_realtime; }
        }

        public static int frameCount { get; private set; }

        public static int renderedFrameCount
        {
            get { return frameCount; }
        }

        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float step)
        {
            frameCount++;
            deltaTime = step * timeScale;
            _time += deltaTime;
            _realtime += step;
        }

        internal static void Reset()
        {
            _time = 0;
            _realtime = 0;
            deltaTime = 0f;
            frameCount = 0;
            timeScale = 1f;
        }
    }
}
