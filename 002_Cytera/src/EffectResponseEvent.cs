/*
 * Abstract base holding a BaseEffect and forwarding flying text to it; subclasses supply a
 * sequencer name.
 */
using Cytera.Core;
using UnityEngine;

public abstract class EffectResponseEvent : BaseEvent, IFlyingTextGenerator
{
	private BaseEffect effect;

	public abstract string GetSequencerName();

	public EffectResponseEvent(BaseEffect effect)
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
	/// Dispatches through HandlerPackage&lt;EffectResponseEvent&gt;; a subclass that overrides this
	/// with its own type needs handlers packaged for that type instead.
	/// </summary>
	public override bool ExecuteHandler(object obj)
	{
		return ((HandlerPackage<EffectResponseEvent>)obj).handler(this);
	}
}
