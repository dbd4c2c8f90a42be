/*
 * Holds an ArmyType and a squad tag string, which is "default" when omitted; the fields are
 * protected, so subclasses can read or set them.
 */
using Cytera.Core;
using UnityEngine;

public class InitializeWaveEvent : BaseEvent
{
	protected ArmyType _armyType;

	protected string _squadTag;

	public InitializeWaveEvent(ArmyType armyType, string squadTag = "default")
	{
		_armyType = armyType;
		_squadTag = squadTag;
	}

	public ArmyType ArmyType()
	{
		return _armyType;
	}

	public string SquadTag()
	{
		return _squadTag;
	}

	public override bool ExecuteHandler(object obj)
	{
		return ((HandlerPackage<InitializeWaveEvent>)obj).handler(this);
	}
}
