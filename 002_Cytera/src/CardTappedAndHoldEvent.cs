/*
 * Same shape as the pressed-card event: an ArmyType and a card GameObject fixed at construction,
 * dispatched only to handlers packaged for this class.
 */
using Cytera.Core;
using UnityEngine;

public class CardTappedAndHoldEvent : BaseEvent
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

	public CardTappedAndHoldEvent(ArmyType cardType, GameObject card)
	{
		this.card = card;
		this.cardType = cardType;
	}

	public override bool ExecuteHandler(object obj)
	{
		return ((HandlerPackage<CardTappedAndHoldEvent>)obj).handler(this);
	}
}
