/*
 * Carries no data and needs only Cytera.Core to dispatch itself.
 */
using Cytera.Core;

public class PlayerSquadDeadEvent : BaseEvent
{
	public PlayerSquadDeadEvent()
	{
	}

	public override bool ExecuteHandler(object obj)
	{
		return ((HandlerPackage<PlayerSquadDeadEvent>)obj).handler(this);
	}
}
