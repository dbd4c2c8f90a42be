/*
 * Holds a card GameObject and a boolean special flag, both fixed at construction and read back
 * through methods, not properties.
 */
using Cytera.Core;
using UnityEngine;

public class PowerSuppressedEvent : BaseEvent
{
	private GameObject card;

	private bool special;

	public PowerSuppressedEvent(GameObject card, bool special)
	{
		this.card = card;
		this.special = special;
	}

	public GameObject Card()
	{
		return card;
	}

	public bool Special()
	{
		return special;
	}

	public override bool ExecuteHandler(object obj)
	{
		return ((HandlerPackage<PowerSuppressedEvent>)obj).handler(this);
	}
}
