/// <summary>
/// How the computer picks a target among several (TargetSelectorFactory maps each value to a
/// selector). The values are stored as ints in the power data ("AI Override") and card data, so the
/// order must not change. Default means no override.
/// </summary>
public enum TargetingAI
{
    Default,
    Strongest,
    Weakest,
    Closest,
    MostDamaged,
    HighestAttack,
    HighestAccuracy,
    HighestTier,
    LowestTier,
    Randomized
}
