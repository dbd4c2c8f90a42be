/// <summary>
/// Marks a class that is registered with the ServiceLocator.
/// </summary>
public interface IService
{
}
