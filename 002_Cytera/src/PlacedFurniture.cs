/*
 * Furniture component that stores its source prefab path, spawn name, default animation name and
 * hide-at-start flag, with helpers for a display name and Animator bools.
 */
using UnityEngine;

public class PlacedFurniture : MonoBehaviour {
    
    [HideInInspector]
    public string originalPrefabAssetPath;

    [HideInInspector]
    public string spawn;
    [HideInInspector]
    public string defaultAnimationName;
    [HideInInspector]
    public bool hideAtStart = false;

    /// <summary>
    /// Returns the text after the last separator, checking the platform separator before the
    /// alternate one. For example, a/b/chair.prefab gives chair.prefab.
    /// </summary>
    public string GetFurniDisplayName() {
        if(string.IsNullOrEmpty(originalPrefabAssetPath)) {
            return "- none -";
        } else {
            string assetPath = originalPrefabAssetPath;
            int sepIdx = assetPath.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
            if(sepIdx >= 0) {
                return assetPath.Substring(sepIdx + 1);
            }
            sepIdx = assetPath.LastIndexOf(System.IO.Path.AltDirectorySeparatorChar);
            if(sepIdx >= 0) {
                return assetPath.Substring(sepIdx + 1);
            }
            return assetPath;
        }
    }
    
    /// <summary>
    /// Both helpers set a bool on the first child Animator found.
    /// </summary>
    void Disable(string animationParam) {
        GetComponentInChildren<Animator>().SetBool(animationParam, false);
    }

    void Enable(string animationParam) {
        GetComponentInChildren<Animator>().SetBool(animationParam, true);
    }
}
