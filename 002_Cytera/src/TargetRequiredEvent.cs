/*
 * Bundles a BasePower, an ArmyType, a count and a list of candidate GameObjects for handlers to
 * read.
 */
using System.Collections.Generic;
using Cytera.Core;
using UnityEngine;

public class TargetRequiredEvent : BaseEvent
{
	private ArmyType armyType;

	private int count;

	private List<GameObject> validTargets;

	private BasePower power;

	public TargetRequiredEvent(BasePower power, ArmyType armyType, int count, List<GameObject> validTargets)
	{
		this.power = power;
		this.armyType = armyType;
		this.count = count;
		// Keeps the caller's list reference, so later changes to that list show through
		// ValidTargets(); count is not checked against the list size.
		this.validTargets = validTargets;
	}

	public ArmyType ArmyType()
	{
		return armyType;
	}

	public int Count()
	{
		return count;
	}

	public List<GameObject> ValidTargets()
	{
		return validTargets;
	}

	public BasePower Power()
	{
		return power;
	}

	public override bool ExecuteHandler(object obj)
	{
		return ((HandlerPackage<TargetRequiredEvent>)obj).handler(this);
	}
}
