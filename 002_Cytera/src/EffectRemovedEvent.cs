/*
 * Carries the removed BaseEffect to handlers; unlike the applied and ongoing events, it produces
 * no flying text.
 */
using Cytera.Core;
using UnityEngine;

public class EffectRemovedEvent : BaseEvent
{
	private BaseEffect effect;

	public EffectRemovedEvent(BaseEffect effect)
	{
		this.effect = effect;
	}

	public BaseEffect Effect()
	{
		return effect;
	}

	public override bool ExecuteHandler(object obj)
	{
		return ((HandlerPackage<EffectRemovedEvent>)obj).handler(this);
	}
}
