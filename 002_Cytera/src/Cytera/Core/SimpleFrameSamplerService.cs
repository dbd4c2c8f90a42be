/*
 * Unity component that, while sampling is on, reads each frame's deltaTime in Update and keeps the
 * smallest and largest seen plus a running total. StartSampling and StopSampling only gate Update;
 * Reset restores the empty state, and values persist across stop and start until it is called.
 */
using UnityEngine;

namespace Cytera.Core
{
    /// <summary>
    /// Samples frame times while sampling is active and keeps the minimum, maximum and average.
    /// </summary>
    public class SimpleFrameSamplerService : MonoBehaviour, IFrameSamplerService, IService
    {
        private float totalTime;
        private float maxTime;
        private float avgTime;
        private bool sampling;
        /// <summary>
        /// Starts at float.MaxValue so the first sampled frame always becomes the minimum.
        /// </summary>
        private float minTime = float.MaxValue;

        public void StartSampling()
        {
            sampling = true;
        }

        public void StopSampling()
        {
            sampling = false;
        }

        public void Reset()
        {
            minTime = float.MaxValue;
            // The sampling flag is left as it was; Reset neither stops nor starts sampling.
            maxTime = avgTime = 0f;
            totalTime = 0f;
        }

        public float GetMinFrameTime()
        {
            return minTime;
        }

        public float GetMaxFrameTime()
        {
            return maxTime;
        }

        public float GetAverageFrameTime()
        {
            return avgTime;
        }

        public void Update()
        {
            if (!sampling)
            {
                return;
            }

            // Example: sampled deltas 0.016, 0.033 and 0.020 leave min 0.016 and max 0.033.
            float frameTime = Time.deltaTime;
            if (frameTime < minTime)
            {
                minTime = frameTime;
            }
            if (frameTime > maxTime)
            {
                maxTime = frameTime;
            }
            totalTime += frameTime;
            // The reported average is Unity's Time.smoothDeltaTime, a smoothed frame time, as of
            // the last sampled frame.
            avgTime = Time.smoothDeltaTime;
        }
    }
}
