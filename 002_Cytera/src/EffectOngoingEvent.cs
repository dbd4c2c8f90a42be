/*
 * Wraps one BaseEffect and forwards flying-text requests to it.
 */
using Cytera.Core;
using UnityEngine;

public class EffectOngoingEvent : BaseEvent, IFlyingTextGenerator
{
	private BaseEffect effect;

	public EffectOngoingEvent(BaseEffect effect)
	{
		this.effect = effect;
	}

	public BaseEffect Effect()
	{
		return effect;
	}

	public void GenerateFlyingText(IFlyingTextActor actor, IFlyingTextActor target)
	{
		effect.FlyText(this, actor, target);
	}

	/// <summary>
	/// Unlike the other events here, dispatch first calls OngoingEffect on the effect and only then
	/// runs the handler; each call to ExecuteHandler runs it again.
	/// </summary>
	public override bool ExecuteHandler(object obj)
	{
		effect.OngoingEffect();
		return ((HandlerPackage<EffectOngoingEvent>)obj).handler(this);
	}
}
