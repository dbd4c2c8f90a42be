/*
 * Scores a target by its card instance's tier number and passes it when that exceeds the running
 * value, which starts at 0.
 */
using UnityEngine;

public class TargetSelectorHighestTier : AbstractTargetSelector
{
    protected override void ResetValues()
    {
        this._runningTestValue = 0;
    }

    protected override bool EvaluateTarget(GameObject target)
    {
        CardInstanceComponent component = target.GetComponent<CardInstanceComponent>();
        this._currentTestValue = component.cardInstance.TierNum;
        return _currentTestValue > this._runningTestValue;
    }
}
