/*
 * Carries a BaseCardInstance, not a GameObject as the card events do, exposed through a read-only
 * property set once in the constructor.
 */
using Cytera.Core;
using UnityEngine;

public class IngameDetailCardCloseEvent : BaseEvent
{
	private BaseCardInstance cardInstance;

	public BaseCardInstance CardInstance
	{
		get
		{
			return cardInstance;
		}
	}

	public IngameDetailCardCloseEvent(BaseCardInstance cardInstance)
	{
		this.cardInstance = cardInstance;
	}

	public override bool ExecuteHandler(object obj)
	{
		return ((HandlerPackage<IngameDetailCardCloseEvent>)obj).handler(this);
	}
}
