/// <summary>
/// Progress of a loading process as completed steps out of all steps.
/// </summary>
public interface ILoadingProgress
{
    void Cleanup();
    int CurrentProgress();
    int MaxProgress();
}
