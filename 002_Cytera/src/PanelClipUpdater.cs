using UnityEngine;

/// <summary>
/// Sets the clip range of a panel to the defined values immediately
/// on start, adjusted by the current resolution. This component 
/// disables itself after its first frame
/// </summary>
[RequireComponent(typeof(UIPanel))]
public class PanelClipUpdater : MonoBehaviour {
    /// <summary>
    /// This sets the clipRegion for the panel immediately
    /// </summary>
	void Start ()
	{
		UIPanel panel = GetComponent<UIPanel>();

		float pixelSizeAdjust = UIRoot.GetPixelSizeAdjustment(gameObject);

		Vector4 clipRegion = new Vector4(
		    0,
		    0,
		    widthRatio * Screen.width * pixelSizeAdjust,
		    heightRatio * Screen.height * pixelSizeAdjust);
		
		// Clipping is set once; later resolution changes are not followed, since the component
		// disables itself.
		panel.baseClipRegion = clipRegion;

	    // disable this component
		enabled = false;
	}
	
	public float widthRatio = 1.0f;
	public float heightRatio = 1.0f;
}
