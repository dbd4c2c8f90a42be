/*
 * Event carrying a notifier object, a unique id and an active flag; ExecuteHandler casts the
 * handler package to this event type and returns the handler's result.
 */
using UnityEngine;
using Cytera.Core;

public class PaperdollAvailableEvent : BaseEvent 
{
	public PaperdollAvailableEvent(GameObject notifier, string uniqueId, bool active)
	{
		Notifier = notifier;
		UniqueId = uniqueId;
		Active = active;
	}
	
	public GameObject Notifier {get; set;}
	public string UniqueId {get; set;}
	public bool Active { get; set; }

    public override bool ExecuteHandler(object obj)
	{
        return ((HandlerPackage<PaperdollAvailableEvent>)obj).handler(this);
	}
}
