/*
 * Carries the ArmyType given to its constructor, read back through ArmyType() by the handler that
 * receives the event.
 */
using Cytera.Core;
using UnityEngine;

public class StartTurnEvent : BaseEvent
{
	private ArmyType armyType;

	private int turn;

	public StartTurnEvent(ArmyType armyType)
	{
		this.armyType = armyType;
	}

	public ArmyType ArmyType()
	{
		return armyType;
	}

	public override bool ExecuteHandler(object obj)
	{
		return ((HandlerPackage<StartTurnEvent>)obj).handler(this);
	}
}
