/*
 * Holds a key string and a float time; the constructor takes time first, the reverse of the
 * property order.
 */
using Cytera.Core;
using UnityEngine;

public class ProgressIndicatorEvent : BaseEvent
{
	private string locKey;

	private float time;

	public string LocKey
	{
		get
		{
			return locKey;
		}
	}

	public float Time
	{
		get
		{
			return time;
		}
	}

	public ProgressIndicatorEvent(float time, string locKey)
	{
		this.time = time;
		this.locKey = locKey;
	}

	public override bool ExecuteHandler(object obj)
	{
		return ((HandlerPackage<ProgressIndicatorEvent>)obj).handler(this);
	}
}
