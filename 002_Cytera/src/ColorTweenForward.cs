/*
 * Passes an animation event on to the target's DoColorTween handler by message, and does nothing
 * when no target is set.
 */
using UnityEngine;

public class ColorTweenForward : MonoBehaviour 
{
	public GameObject target;

	public void ColorTween(AnimationEvent evt) 
	{
		if (target != null)
		{
			target.SendMessage("DoColorTween", evt);
		}
	}
}
