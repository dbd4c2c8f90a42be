/*
 * Wraps one card GameObject, stored at construction and returned unchanged by Card() to whichever
 * handler receives it.
 */
using Cytera.Core;
using UnityEngine;

public class CardDeadEvent : BaseEvent
{
	private GameObject mCard;

	public CardDeadEvent(GameObject card)
	{
		mCard = card;
	}

	public GameObject Card()
	{
		return mCard;
	}

	public override bool ExecuteHandler(object obj)
	{
		return ((HandlerPackage<CardDeadEvent>)obj).handler(this);
	}
}
