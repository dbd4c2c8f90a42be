/*
 * Maps a reward prefab type and a change to the name of the prefab that displays the reward. It
 * adds a bonus suffix when the change carries a bonus flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class ChangePrefabUtil
{
    private static Dictionary<string, int> pc;

    public static string GetPrefabNameForChange(string prefabType, IRewardablePlayerChange change)
    {
        string bonusSuffix = string.Empty;
        // Any non-empty BonusFlag selects the bonus variant, while a null or empty flag keeps the
        // plain name.
        if (!string.IsNullOrEmpty(change.BonusFlag))
        {
            bonusSuffix = "_Bonus";
        }
        
        if (!string.IsNullOrEmpty(prefabType))
        {
            // Matching ignores case: "missionUnlock" lowers to "missionunlock" and, with a bonus
            // flag set, yields MissionUnlockRewardPrefab_Bonus.
            switch (prefabType.ToLower())
            {
                case "generic":
                    return "GenericRewardPrefab" + bonusSuffix;
                case "card":
                    return "CardRewardPrefab" + bonusSuffix;
                case "part":
                    return "PartRewardPrefab" + bonusSuffix;
                case "missionunlock":
                    return "MissionUnlockRewardPrefab" + bonusSuffix;
            }
        }
        // A null or empty type and any unknown type name both return null.
        return null;
    }
}
