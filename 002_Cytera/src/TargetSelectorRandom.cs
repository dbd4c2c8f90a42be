/*
 * Shuffles the candidate list in place, which reorders the caller's list, and returns the first
 * target the actor does not avoid. If every target is avoided, the first avoided one in shuffled
 * order is returned. An empty list gives null, and a single target is returned without the
 * avoidance check.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TargetSelectorRandom : ITargetSelector
{
    public GameObject SelectTarget(GameObject actor, List<GameObject> targetList)
    {

        if( targetList.Count == 0)
            return null;

        if( targetList.Count == 1 )
            return targetList[0];

        GameObject avoidedTarget = null;

        // pick a random target
        for (int k = targetList.Count - 1; k > 0; k--)
        {
            // Next's upper bound is exclusive, so j lies in 0..k and each position up to k can be
            // swapped in.
            int j = GameConstants.RANDOM.Next(0, k + 1);
            GameObject tmp = targetList[k];
            targetList[k] = targetList[j];
            targetList[j] = tmp;
        }

        for (int i = 0; i < targetList.Count; i++)
        {
            GameObject target = targetList[i];
            if (CardUtils.IsAvoidedTarget(actor, target))
            {
                avoidedTarget = avoidedTarget ?? target;
            }
            else
            {
                return target;
            }
        }

        return avoidedTarget ?? targetList[0];
    }
}
