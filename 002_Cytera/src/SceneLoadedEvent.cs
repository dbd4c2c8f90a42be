/*
 * Payload-free event that invokes its typed handler package with itself.
 */
using Cytera.Core;

public class SceneLoadedEvent : BaseEvent
{
	public override bool ExecuteHandler(object obj)
	{
		return ((HandlerPackage<SceneLoadedEvent>)obj).handler(this);
	}
}
