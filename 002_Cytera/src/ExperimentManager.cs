/*
 * Reads feature switches from game data properties; each feature counts as on only when its
 * property equals 1, except background preload, which also counts as on when its property is
 * absent.
 */
using UnityEngine;
using SimpleJSON;

public static class ExperimentManager
{
    public static bool PromotePaythroughEnabled()
    {
        return GameManager.DataManager.GetPropAsInt("EnabledPromotePaythrough", true) == 1;
    }

    public static bool GemsImpuseBuyEnabled()
    {
        return GameManager.DataManager.GetPropAsInt("EnabledGemsImpulseBuy", true) == 1;
    }

    public static bool HelpersEnabled()
    {
        return GameManager.DataManager.GetPropAsInt("EnabledHelpers", true) == 1;
    }

    public static bool BackgroundPreloadEnabled()
    {
        // defaults to true if property is missing
        return !GameManager.DataManager.HasProp("EnabledBackgroundPreload") || GameManager.DataManager.GetPropAsInt("EnabledBackgroundPreload", true) == 1;
    }
}
