/// <summary>
/// Per-level data for the player's own level; reward may be null, meaning that level grants nothing.
/// </summary>
public class LevelPrototype : BaseLevelPrototype
{
    public int maxSlots;
    public string reward;
}
