/*
 * Scores a target by its hit chance, scaled by 1000 and floored to an integer, and passes it when
 * the score is above the running value.
 */
using UnityEngine;

public class TargetSelectorHighestAccuracy : AbstractTargetSelector
{
    protected override void ResetValues()
    {
        this._runningTestValue = 0;
    }

    protected override bool EvaluateTarget(GameObject target)
    {
        Attacker attacker = target.GetComponent<Attacker>();
        // Example: a hit chance of 0.8765 scores 876.
        this._currentTestValue = Mathf.FloorToInt(attacker.HitChance() * 1000f);
        return _currentTestValue > this._runningTestValue;
    }
}
