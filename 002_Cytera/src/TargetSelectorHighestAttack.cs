/*
 * Scores a target by its current attack and passes it when that beats the running value. The
 * running value starts at 0, so an attack of zero or lower never passes.
 */
using UnityEngine;

public class TargetSelectorHighestAttack : AbstractTargetSelector
{
    protected override void ResetValues()
    {
        this._runningTestValue = 0;
    }

    protected override bool EvaluateTarget(GameObject target)
    {
        Attacker attacker = target.GetComponent<Attacker>();
        this._currentTestValue = attacker.CurrentAttack();
        return _currentTestValue > this._runningTestValue;
    }
}
