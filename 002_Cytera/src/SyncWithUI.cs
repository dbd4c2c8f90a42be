/*
 * At most once per throttle interval, moves this object onto a point of the target's first child
 * BoxCollider, then zeroes its local z so it stays flat in its parent's plane.
 */
using UnityEngine;
using Cytera.Core;

/// <summary>
/// Sync with UI.
/// </summary>
public class SyncWithUI : MonoBehaviour 
{
	public GameObject target;
	
	public float updateThrottle = 0.25f;
	private float lastUpdate = 0;
	
	public Vector3 offset = new Vector3(0,0,0);
	
	private BoxCollider targetBox;
	
	void Update() 
	{
		float time = Time.time;
		if (time - lastUpdate > updateThrottle)
		{
			lastUpdate = time;
			DoSync();
		}
	}
	
	public void DoSync()
	{
		if (target == null)
		{
			return;
		}
		
		if (targetBox == null)
			targetBox = target.GetComponentInChildren<BoxCollider>();
		
		if (targetBox != null)
		{	
		    // Offset is counted in half box sizes: (0,0,0) is the box center, and (1,0,0) is the
		    // middle of its +x face.
		    transform.position = targetBox.transform.TransformPoint(targetBox.center+
				new Vector3(targetBox.size.x*offset.x*0.5f, targetBox.size.y*offset.y*0.5f, targetBox.size.z*offset.z*0.5f));
			
			Vector3 loc = transform.localPosition;
			loc.z = 0;
			transform.localPosition = loc;
		}
	}
}
