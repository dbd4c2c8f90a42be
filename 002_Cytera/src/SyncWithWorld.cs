/*
 * Keeps this object over a world object as seen through another camera. The target's box point is
 * projected through the main camera into viewport space. That viewport point is then mapped back
 * out through relativeCamera, and local z is zeroed. Rotation about z and the collider's screen
 * size can be copied too. Start caches the target's transform and box, so target must be set by
 * then.
 */
using UnityEngine;
using Cytera.Core;

/// <summary>
/// Sync with world.
/// </summary>
public class SyncWithWorld : MonoBehaviour 
{
	public GameObject target;
	public bool syncRotation = false;
	public bool syncColliderSize = false;
	public UICamera relativeCamera;
	public Vector3 offset = new Vector3(0,0,0);
	public float updateThrottle = 0.25f;
	
	private float lastUpdate = 0;
	
	private BoxCollider targetBox;
	private BoxCollider myBox;
	private Transform targetTransform;
	
	void Start()
	{		
		targetBox = target.GetComponentInChildren<BoxCollider>();
		targetTransform = target.transform;
		myBox = GetComponentInChildren<BoxCollider>();
	}
	
	void Update () 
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
		
		// Offset is in half box sizes, as in SyncWithUI; (0,0,0) is the box center.
		Vector3 worldPos = targetTransform.TransformPoint(targetBox.center+
			new Vector3(targetBox.size.x*offset.x*0.5f, targetBox.size.y*offset.y*0.5f, targetBox.size.z*offset.z*0.5f));
		
		// Viewport x and y run from 0 to 1 across the screen. The z value, the distance from the
		// main camera, is reused as the distance from relativeCamera.
		Vector3 point = Camera.main.WorldToViewportPoint(worldPos);
		
		transform.position = relativeCamera.cachedCamera.ViewportToWorldPoint(point);
		
		Vector3 loc = transform.localPosition;
		loc.z = 0;
		transform.localPosition = loc;
		
		if (syncRotation)
			transform.eulerAngles = new Vector3(0,0,targetTransform.eulerAngles.z);
		
		if (syncColliderSize)
		{
			Vector3 woldCenter = targetTransform.TransformPoint(targetBox.center);			
			Vector3 worldMax =  targetTransform.TransformPoint(targetBox.center+targetBox.size*0.5f);
			Vector3 pointMin = Camera.main.WorldToViewportPoint(woldCenter);
			Vector3 pointMax = Camera.main.WorldToViewportPoint(worldMax);
			
			Vector3 universalMin = relativeCamera.cachedCamera.ViewportToWorldPoint(pointMin);
			Vector3 universalMax = relativeCamera.cachedCamera.ViewportToWorldPoint(pointMax);
 
            // The two points span center to corner, half the box diagonal, so doubling gives full
            // extents. The Vector3 is widened to a Vector4 with w 0, so only this transform's
            // rotation and scale apply.
            Vector3 localMax = transform.worldToLocalMatrix * ((universalMax - universalMin) * 2);
			// A fixed depth of 10 keeps the collider from being flat, whatever the projection
			// gives for z.
			localMax.z = 10;

			myBox.size = localMax;
		}
	}
}
