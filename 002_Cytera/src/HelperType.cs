/// <summary>
/// A mission helper is either one of the player's allies or a wanderer from the pool.
/// </summary>
public enum HelperType
{
    Ally,
    Wanderer
}
