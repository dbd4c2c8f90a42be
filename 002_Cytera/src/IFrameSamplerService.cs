/// <summary>
/// Samples frame times between StartSampling and StopSampling.
/// </summary>
public interface IFrameSamplerService
{
    void StartSampling();
    void StopSampling();
    void Reset();
    float GetMinFrameTime();
    float GetMaxFrameTime();
    float GetAverageFrameTime();
}
