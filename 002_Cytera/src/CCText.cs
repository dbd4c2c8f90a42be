using UnityEngine;

/// <summary>
/// Text drawn as a mesh in the font set.
/// </summary>
public class CCText : MonoBehaviour
{
    public CCFont Font;
}
