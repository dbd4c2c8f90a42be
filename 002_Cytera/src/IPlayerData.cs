/// <summary>
/// A part of the player's state that is saved.
/// </summary>
public interface IPlayerData
{
}
