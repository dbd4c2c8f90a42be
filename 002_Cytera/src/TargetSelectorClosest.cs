/*
 * Scores a target by its slot distance from the battle's ready slot, and passes only targets under
 * the running value, which starts at 5.
 */
using UnityEngine;

public class TargetSelectorClosest : AbstractTargetSelector
{
    private int _testSlot;

    protected override void ResetValues()
    {
        this._runningTestValue = 5;
        this._testSlot = BattleManager.Instance.GetReadySlot();
    }

    protected override bool EvaluateTarget(GameObject target)
    {
        SquadMember targetMember = target.GetComponent<SquadMember>();
        // Example: ready slot 1 and target slot 3 give a distance of 2.
        int distance = Mathf.Abs(this._testSlot - targetMember.slot);
        this._currentTestValue = distance;
        return _currentTestValue < this._runningTestValue;
    }
}
