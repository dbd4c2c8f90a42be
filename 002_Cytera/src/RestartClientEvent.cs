/*
 * Event with no payload whose handler receives the event itself through a HandlerPackage cast.
 */
using UnityEngine;
using Cytera.Core;

public class RestartClientEvent : BaseEvent
{

    public RestartClientEvent()
	{
	}

	public override bool ExecuteHandler(object obj)
	{
		return ((HandlerPackage<RestartClientEvent>) obj).handler(this);
	}

}
