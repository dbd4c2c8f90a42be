/*
 * Holds a single card GameObject, exposed by a Card() method rather than a property and passed
 * through dispatch as it was given.
 */
using Cytera.Core;
using UnityEngine;

public class CardSelectEvent : BaseEvent
{
	private GameObject card;

	public CardSelectEvent(GameObject card)
	{
		this.card = card;
	}

	public GameObject Card()
	{
		return card;
	}

	public override bool ExecuteHandler(object obj)
	{
		return ((HandlerPackage<CardSelectEvent>)obj).handler(this);
	}
}
