/*
 * Holds the chosen target card GameObject, returned by GetTargetCard() exactly as it was passed,
 * including null.
 */
using Cytera.Core;
using UnityEngine;

public class TargetSelectedEvent : BaseEvent
{
	private GameObject _targetCard;

	public TargetSelectedEvent(GameObject targetCard)
	{
		_targetCard = targetCard;
	}

	public GameObject GetTargetCard()
	{
		return _targetCard;
	}

	public override bool ExecuteHandler(object obj)
	{
		return ((HandlerPackage<TargetSelectedEvent>)obj).handler(this);
	}
}
