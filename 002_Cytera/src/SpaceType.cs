/// <summary>
/// Card is an alias with the same value as Cards.
/// </summary>
public enum SpaceType
{
    Cards,
    Parts,
    Card = Cards
}
