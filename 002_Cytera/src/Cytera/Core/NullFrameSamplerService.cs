/*
 * Frame-sampler stub whose sampling calls do nothing and whose getters return the values an
 * unsampled sampler starts with.
 */
namespace Cytera.Core
{
    public class NullFrameSamplerService : IFrameSamplerService, IService
    {
        public NullFrameSamplerService()
        {
        }

        public void StartSampling()
        {
        }

        public void StopSampling()
        {
        }

        public void Reset()
        {
        }

        public float GetMinFrameTime()
        {
            // float.MaxValue matches SimpleFrameSamplerService's starting minimum, meaning no
            // frame has been sampled.
            return float.MaxValue;
        }

        public float GetMaxFrameTime()
        {
            return 0f;
        }

        public float GetAverageFrameTime()
        {
            return 0f;
        }
    }
}
