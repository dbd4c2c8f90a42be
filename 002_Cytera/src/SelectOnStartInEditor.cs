using UnityEngine;

//Empty class to enable/disable in the inspector

[ExecuteInEditMode]
public class SelectOnStartInEditor : MonoBehaviour {
	/// <summary>
	/// Left empty: only its presence and enabled state are used.
	/// </summary>
	void Start () {
	}
}
