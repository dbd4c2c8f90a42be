/*
 * Scores a target by its current hp and passes it when above the running value. The running value
 * starts at 0, so targets at 0 hp or below never pass.
 */
using UnityEngine;

public class TargetSelectorStrongest : AbstractTargetSelector
{
    protected override void ResetValues()
    {
        this._runningTestValue = 0;
    }

    protected override bool EvaluateTarget(GameObject target)
    {
        Killable damgable = target.GetComponent<Killable>();
        this._currentTestValue = damgable.hp;

        return _currentTestValue > this._runningTestValue;
    }
}
