/*
 * Event naming a widget id to drop; SWQuestService removes it and toggles WidgetRemoved
 * conditions.
 */
using UnityEngine;
using Cytera.Core;

public class WidgetRemovedEvent : BaseEvent 
{
	public WidgetRemovedEvent(string uniqueId)
	{
		UniqueId = uniqueId;
	}
	
	public string UniqueId {get; set;}
	
    public override bool ExecuteHandler(object obj)
	{
        return ((HandlerPackage<WidgetRemovedEvent>)obj).handler(this);
	}
}
