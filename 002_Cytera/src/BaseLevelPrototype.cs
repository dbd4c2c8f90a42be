/// <summary>
/// One rung of a level ladder: the level holds from startXP up to maxXP.
/// </summary>
public class BaseLevelPrototype
{
    public int level;
    public int startXP;
    public int maxXP;
}
