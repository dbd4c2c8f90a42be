using System.Collections.Generic;
using Cytera;
using Cytera.Core;
using UnityEngine;

/// <summary>
/// Holds assets assigned in the Unity inspector; no logic of its own.
/// </summary>
public class ResourceCollection : MonoBehaviour
{
	public List<UnityEngine.Object> resourceList = new List<UnityEngine.Object>();	// list of prefabs (or others) to store as a collection
	
	public List<string> nameList = new List<string>();
}
