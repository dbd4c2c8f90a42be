/*
 * Holds the effect that was modified and the effect that modified it, both fixed at construction.
 */
using Cytera.Core;
using UnityEngine;

public class EffectModifiedEvent : BaseEvent, IFlyingTextGenerator
{
	private BaseEffect effect;

	private BaseEffect modifierEffect;

	public EffectModifiedEvent(BaseEffect effect, BaseEffect modifierEffect)
	{
		this.effect = effect;
		this.modifierEffect = modifierEffect;
	}

	public BaseEffect Effect()
	{
		return effect;
	}

	public BaseEffect ModifierEffect()
	{
		return modifierEffect;
	}

	/// <summary>
	/// Flying text is produced by the modifier effect, not by the effect being modified.
	/// </summary>
	public void GenerateFlyingText(IFlyingTextActor actor, IFlyingTextActor target)
	{
		modifierEffect.FlyText(this, actor, target);
	}

	public override bool ExecuteHandler(object obj)
	{
		return ((HandlerPackage<EffectModifiedEvent>)obj).handler(this);
	}
}
