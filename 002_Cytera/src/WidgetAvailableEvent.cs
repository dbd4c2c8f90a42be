/*
 * Event announcing a widget object under a unique id; SWQuestService stores active notifiers by
 * that id and toggles WidgetAvailable conditions.
 */
using UnityEngine;
using Cytera.Core;

public class WidgetAvailableEvent : BaseEvent 
{
	public WidgetAvailableEvent(GameObject notifier, string uniqueId)
	{
		Notifier = notifier;
		UniqueId = uniqueId;
	}
	
	public GameObject Notifier {get; set;}
	public string UniqueId {get; set;}
	
    public override bool ExecuteHandler(object obj)
	{
        return ((HandlerPackage<WidgetAvailableEvent>)obj).handler(this);
	}
}
