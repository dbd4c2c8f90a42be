/*
 * Event carrying one GameObject, given at construction and read back through Squad() by the
 * handler that receives the event.
 */
using Cytera.Core;
using UnityEngine;

public class ActivateWaveEvent : BaseEvent
{
	private GameObject squad;

	public ActivateWaveEvent(GameObject squad)
	{
		this.squad = squad;
	}

	public GameObject Squad()
	{
		return squad;
	}

	public override bool ExecuteHandler(object obj)
	{
		return ((HandlerPackage<ActivateWaveEvent>)obj).handler(this);
	}
}
