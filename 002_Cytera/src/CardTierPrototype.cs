/// <summary>
/// One card tier's settings, named by a card's cardTier id; evolutionCostMultiplier defaults to 1.
/// </summary>
public class CardTierPrototype
{
    public string id;
    public int tierNum;
    public int cardLevelCap;
    public int baseTrainingXP;
    public float evolutionCostMultiplier = 1f;
}
