/*
 * Scores a target by its card instance's tier number and passes it when below the running value.
 * The running value starts at 999, so tier 999 or higher never passes.
 */
using UnityEngine;

public class TargetSelectorLowestTier : AbstractTargetSelector
{
    protected override void ResetValues()
    {
        this._runningTestValue = 999;
    }

    protected override bool EvaluateTarget(GameObject target)
    {
        CardInstanceComponent component = target.GetComponent<CardInstanceComponent>();
        this._currentTestValue = component.cardInstance.TierNum;
        return _currentTestValue < this._runningTestValue;
    }
}
