/// <summary>
/// Install attribution events.
/// </summary>
public interface IKochavaService
{
}
