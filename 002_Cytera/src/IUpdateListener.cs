/// <summary>
/// Called by the Player every update interval once the player data is processed.
/// </summary>
public interface IUpdateListener
{
    void OnUpdate();
}
