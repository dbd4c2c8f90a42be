/// <summary>
/// A card in a squad slot: its card prototype id, level and starting encounter level.
/// </summary>
public class SquadCardPrototype
{
    public string id;
    public int level = 1;
    public int startEL;
}
