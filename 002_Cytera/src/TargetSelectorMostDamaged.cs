/*
 * Scores a target by Killable.DamageTaken and passes it when above the running value. The running
 * value starts at 0, so undamaged targets never pass.
 */
using UnityEngine;

public class TargetSelectorMostDamaged : AbstractTargetSelector
{
    protected override void ResetValues()
    {
        this._runningTestValue = 0;
    }

    protected override bool EvaluateTarget(GameObject target)
    {
        Killable damgable = target.GetComponent<Killable>();
        this._currentTestValue = damgable.DamageTaken;
        return _currentTestValue > this._runningTestValue;
    }
}
