/*
 * Forwards DoColorTween animation events to the assigned PortraitContainerHandler.
 */
using UnityEngine;

public class PortraitEventAnimations : MonoBehaviour {

    public PortraitContainerHandler portraitContainerHandler;

	private void DoColorTween(AnimationEvent evt)
	{
		portraitContainerHandler.DoColorTween(evt);
	}
}
