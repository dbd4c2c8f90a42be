/// <summary>
/// A part of the player's state that is saved: AsData returns it in the shape the player JSON uses.
/// </summary>
public interface IPlayerData
{
    object AsData();
}
