/// <summary>
/// Maps each TargetingAI value to a new selector instance. Eight named cases get their matching
/// selector class, while Randomized and any unlisted value fall back to TargetSelectorRandom. A
/// fresh object is created on every call, so selectors that carry fields, such as the ready slot in
/// the closest selector, are never shared between callers.
/// </summary>
public class TargetSelectorFactory
{
    public static ITargetSelector GetTargetSelector(TargetingAI targetAI)
    {
        ITargetSelector selector = null;
        switch (targetAI)
        {
            case TargetingAI.Strongest:
                selector = new TargetSelectorStrongest();
                break;

            case TargetingAI.Weakest:
                selector = new TargetSelectorWeakest();
                break;

            case TargetingAI.Closest:
                selector = new TargetSelectorClosest();
                break;

            case TargetingAI.MostDamaged:
                selector = new TargetSelectorMostDamaged();
                break;

            case TargetingAI.HighestAttack:
                selector = new TargetSelectorHighestAttack();
                break;

            case TargetingAI.HighestAccuracy:
                selector = new TargetSelectorHighestAccuracy();
                break;
            case TargetingAI.HighestTier:
                selector = new TargetSelectorHighestTier();
                break;
            case TargetingAI.LowestTier:
                selector = new TargetSelectorLowestTier();
                break;

            case TargetingAI.Randomized:
            default:
                selector = new TargetSelectorRandom();
                break;
        }

        return selector;
    }
}
