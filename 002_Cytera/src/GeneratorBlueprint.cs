/*
 * Merges the part names that any of its generator steps could pick into one set without
 * duplicates.
 */
using System.Collections.Generic;
using UnityEngine;

public class GeneratorBlueprint : MonoBehaviour
{
    public List<GeneratorStep> steps = new List<GeneratorStep>();

    public HashSet<string> GetPossiblePartNames()
    {
        var set = new HashSet<string>();
        foreach (var s in steps)
            s.GetPossiblePartNames(set);
        return set;
    }
}
