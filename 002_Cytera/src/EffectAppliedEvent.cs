/*
 * Holds one BaseEffect and, as a flying-text generator, hands the text work back to that effect's
 * FlyText, passing itself as the source event.
 */
using Cytera.Core;
using UnityEngine;

public class EffectAppliedEvent : BaseEvent, IFlyingTextGenerator
{
	private BaseEffect effect;

	public EffectAppliedEvent(BaseEffect effect)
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

	public override bool ExecuteHandler(object obj)
	{
		return ((HandlerPackage<EffectAppliedEvent>)obj).handler(this);
	}
}
