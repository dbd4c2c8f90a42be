/// <summary>
/// One level of a card class; the Adj values are fractions added to the card's base values.
/// </summary>
public class CardClassLevelPrototype
{
    public int level;
    public int startXP;
    public int maxXP;
    public float attackAdj;
    public float hpAdj;
    public float sellPriceAdj;
    public float trainingXPAdj;
}
