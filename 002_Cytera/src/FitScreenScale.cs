/*
 * Shrinks scale and local x by camera aspect over StandardAspect when narrower, never enlarging.
 */
using UnityEngine;

public class FitScreenScale : MonoBehaviour
{
	public float StandardAspect = 1.5f;
	
	private void Start()
	{
		float scale = Mathf.Clamp(Camera.main.aspect / StandardAspect, 0, 1);
		transform.localScale *= scale;
		
		Vector3 pos = transform.localPosition;
		pos.x *= scale;
		transform.localPosition = pos;
	}
}
