/*
 * Picks one target from a list by having subclasses score each live candidate, keeping the
 * best-scoring ones and choosing randomly among ties. ResetValues runs once per selection, then
 * EvaluateTarget reports for each target whether it sets a new best.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Cytera.Core;

public abstract class AbstractTargetSelector : ITargetSelector
{
    protected int _runningTestValue;
    protected int _currentTestValue;

    public GameObject SelectTarget(GameObject actor, List<GameObject> targetList)
    {
        // An empty list yields null, and a single entry is returned without the alive or avoidance
        // checks.
        if (targetList.Count == 0)
        {
            return null;
        }
        else if (targetList.Count == 1)
        {
            return targetList[0];
        }

        List<GameObject> validTargets = new List<GameObject>();
        // Keeps the last avoided target that scored as best, as a fallback.
        GameObject avoidanceTarget = null;

        ResetValues();

        //iterate through all possible targets and find the one with the best value.
        foreach (GameObject target in targetList)
        {
            if (!CardUtils.IsAlive(target))
            {
                continue;
            }

            if (EvaluateTarget(target))
            {
                if(CardUtils.IsAvoidedTarget(actor, target))
                {
                    avoidanceTarget = target;
                    continue;
                }
                // Avoided targets skip this step, so they never raise the bar for later
                // candidates.
                _runningTestValue = _currentTestValue;
                validTargets.Clear();
                validTargets.Add(target);
            }
            else if (_runningTestValue == _currentTestValue)
            {
                // A tie joins the pool instead of replacing it.
                validTargets.Add(target);
            }
        }

        if (validTargets.Count > 0)
        {
            //if we have found more than one target, then trim our list down to one.
            if (validTargets.Count > 1)
            {
                // With three ties, each has a one-in-three chance of being returned.
                validTargets[0] = validTargets[GameConstants.RANDOM.Next(validTargets.Count)];
            }

            return validTargets[0];
        }

        if(avoidanceTarget != null)
        {
            return avoidanceTarget;
        }

        GameLog.Log(String.Format("[TargetSelector] No valid target found in {0} potential targets using {1}!", targetList.Count, this.GetType()), "BATTLE");
        return null;

    }

    protected abstract void ResetValues();

    /// <summary>
    /// Subclasses set _currentTestValue here; a false return is treated as a tie when the two
    /// values match.
    /// </summary>
    protected abstract bool EvaluateTarget(GameObject target);

}
