using UnityEngine;

/**
 * Marks the position of a camera for the level designer.  Add as a child of an object with the camera that do not have 'CameraOverrideParams'
 * ( camera overrides values set by the camera controller ).
 * 
 */
public class CameraMark : MonoBehaviour 
{
    /// <summary>
    /// Marker colours: translucent green when unselected, solid green when selected.
    /// </summary>
    private static readonly Color UnselectedColor = new Color(0f, 1f, 0f, 0.4f);
    private static readonly Color SelectedColor = new Color(0f, 1f, 0f, 1f);
}
