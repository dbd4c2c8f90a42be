/*
 * Scores a target by its current hp and passes it when below the running value, which starts at
 * 999999999.
 */
using UnityEngine;

public class TargetSelectorWeakest : AbstractTargetSelector
{
    protected override void ResetValues()
    {
        this._runningTestValue = 999999999;
    }

    protected override bool EvaluateTarget(GameObject target)
    {
        Killable damgable = target.GetComponent<Killable>();
        this._currentTestValue = damgable.hp;

        return _currentTestValue < this._runningTestValue;
    }
}
