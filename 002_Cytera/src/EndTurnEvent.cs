/*
 * Holds the card GameObject given at construction and returns it unchanged from Card() for
 * handlers.
 */
using Cytera.Core;
using UnityEngine;

public class EndTurnEvent : BaseEvent
{
	private GameObject card;

	public EndTurnEvent(GameObject card)
	{
		this.card = card;
	}

	public GameObject Card()
	{
		return card;
	}

	public override bool ExecuteHandler(object obj)
	{
		return ((HandlerPackage<EndTurnEvent>)obj).handler(this);
	}
}
