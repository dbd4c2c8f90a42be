/*
 * Stores two lists of game objects, forced targets and avoided targets, with add, remove,
 * membership and most-recent lookups selected by PriorityType.
 */
using UnityEngine;

using System.Collections.Generic;

public class PriorityTargetComponent : MonoBehaviour
{
    public enum PriorityType
    {
        Forced, 
        Avoided
    }

    private List<GameObject> mForcedTargets = new List<GameObject>();
    private List<GameObject> mAvoidedTargets = new List<GameObject>();

    public void Add(GameObject target, PriorityType type)
    {
        // Duplicates are allowed; Remove takes out only the first matching entry.
        if (type == PriorityType.Forced)
            this.mForcedTargets.Add(target);
        else if (type == PriorityType.Avoided)
            this.mAvoidedTargets.Add(target);
    }

    public void Remove(GameObject target, PriorityType type)
    {
        if (type == PriorityType.Forced)
            this.mForcedTargets.Remove(target);
        else
            this.mAvoidedTargets.Remove(target);
    }

    public bool HasTarget(GameObject target, PriorityType type)
    {
        if (type == PriorityType.Forced)
            return this.mForcedTargets.Contains(target);
        return this.mAvoidedTargets.Contains(target);
    }

    public List<GameObject> GetTargets(PriorityType type)
    {
        // Returns the live list rather than a copy, so changes made by the caller alter this
        // component's targets.
        if (type == PriorityType.Forced)
            return this.mForcedTargets;
        return this.mAvoidedTargets;
    }

    public GameObject GetLastTarget(PriorityType type)
    {
        // The last entry is the most recently added target; returns null when the chosen list is
        // empty.
        if (type == PriorityType.Forced && this.mForcedTargets.Count > 0)
            return this.mForcedTargets[this.mForcedTargets.Count - 1];
        else if (type == PriorityType.Avoided && this.mAvoidedTargets.Count > 0)
            return this.mAvoidedTargets[this.mAvoidedTargets.Count - 1];

        return null;
    }
}
