using UnityEngine;

/// <summary>
/// Transform helpers used across the UI and the level builder.
/// </summary>
public static class TransformExtension
{
    /// <summary>
    /// Destroys every child; immediate destroys them now instead of at the end of the frame.
    /// </summary>
    public static void DestroyAllChildren(this Transform transform, bool immediate = false)
    {
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            GameObject child = transform.GetChild(i).gameObject;
            if (immediate)
            {
                Object.DestroyImmediate(child);
            }
            else
            {
                Object.Destroy(child);
            }
        }
    }

    /// <summary>
    /// Moves the transform under the parent keeping its local position, rotation and scale, so it
    /// takes the same place relative to the new parent.
    /// </summary>
    public static void SetParentWithoutTransforming(this Transform transform, Transform parent)
    {
        Vector3 position = transform.localPosition;
        Quaternion rotation = transform.localRotation;
        Vector3 scale = transform.localScale;
        transform.parent = parent;
        transform.localPosition = position;
        transform.localRotation = rotation;
        transform.localScale = scale;
    }
}
