/*
 * Holds one generation step's limits and a weighted pool of part names, and picks a part at random
 * in proportion to its weight, with the total weight summed once on the first pick.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Cytera.Core;

public class GeneratorStep : MonoBehaviour
{
    public int suggestedMinInteractiveItems = 0;
    public int maxInteractiveItems = 0;
    public List<PartChance> partsPool = new List<PartChance>();
    public int minParts = 2;
    public int maxParts = 5;
    public int suggestedMinBattles = 1;
    public int maxBattles = 1;
    [NonSerialized] private float maxWeight = -1;

    public string GetRandomPiece()
    {
        if (maxWeight < 0)
            RecalculateMaxWeight();

        // Subtracts weights in pool order until the draw reaches zero or below; with weights 1 and
        // 3 the total is 4, and a draw of 2.5 leaves 1.5 then -1.5, picking the second part.
        double r = LevelGenerator.RANDOM.NextDouble() * maxWeight;
        foreach (var part in partsPool)
        {
            r -= part.weight;
            if (r <= 0)
                return part.partName;
        }
        GameLog.LogAlways("[GeneratorStep] Failed to pick a part from pool.  Max weight: " + maxWeight + "  Remainder: " + r);
        return partsPool[0].partName;
    }

    private void RecalculateMaxWeight()
    {
        maxWeight = 0;
        foreach (var part in partsPool)
            maxWeight += part.weight;
    }

    public void GetPossiblePartNames(HashSet<string> store)
    {
        foreach (var part in partsPool)
            store.Add(part.partName);
    }
    

}
