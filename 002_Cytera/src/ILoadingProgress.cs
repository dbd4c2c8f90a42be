/// <summary>
/// Progress of a loading process as completed steps out of all steps.
/// </summary>
public interface ILoadingProgress
{
}
