/*
 * Thin wrapper that forwards an event name with data, or a property table, to the static Kochava
 * FireEvent calls.
 */
using Cytera.Core;
using System.Collections;
using UnityEngine;

public class KochavaService : IKochavaService
{
	public KochavaService()
	{
	}

    public void FireEvent(string eventName, string eventData)
    {
        Kochava.FireEvent(eventName, eventData);
    }

	public void FireEvent(Hashtable properties)
	{
		Kochava.FireEvent(properties);
	}
}
