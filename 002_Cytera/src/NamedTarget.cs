using UnityEngine;

/// <summary>
/// Marks a part of a paper doll ("body", "weapon0", ...) that effects can aim at by name.
/// </summary>
public class NamedTarget : MonoBehaviour
{
    public string targetName;
}
