/*
 * Pairs an ArmyType with a card GameObject, both read-only after construction; the constructor
 * takes the type first, while the properties list Card first.
 */
using Cytera.Core;
using UnityEngine;

public class CardPressedEvent : BaseEvent
{
	private ArmyType cardType;

	private GameObject card;

	public GameObject Card
	{
		get
		{
			return card;
		}
	}

	public ArmyType CardType
	{
		get
		{
			return cardType;
		}
	}

	public CardPressedEvent(ArmyType cardType, GameObject card)
	{
		this.card = card;
		this.cardType = cardType;
	}

	public override bool ExecuteHandler(object obj)
	{
		return ((HandlerPackage<CardPressedEvent>)obj).handler(this);
	}
}
