/*
 * Carries a preset message, which the reflect effects set to the localized miss text, and flies it
 * in the neutral color on applied or response events when the message is set.
 */
using UnityEngine;

public class EffectMissAttack : BaseEffect
{
    public string flyText;

	public EffectMissAttack(BasePower power, GameObject target, int priority = 1) : base(power, target, priority)
	{
	}

    public override void FlyText(Cytera.Core.BaseEvent parentEvent, IFlyingTextActor actor, IFlyingTextActor target)
    {
        if (target != null)
        {
            if (parentEvent is EffectAppliedEvent || parentEvent is EffectResponseEvent)
            {
                if (flyText != null)
                {
                    target.FlyText(flyText, GameConstants.FLYTEXT_NEUTRAL_COLOR);
                }
            }
        }
    }
}
