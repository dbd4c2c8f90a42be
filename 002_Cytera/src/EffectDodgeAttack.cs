/*
 * Carries a preset message and flies it in the neutral color when the effect is applied or used as
 * a response; with no message set, nothing is shown.
 */
using UnityEngine;

public class EffectDodgeAttack : BaseEffect
{
    public string flyText;

	public EffectDodgeAttack(BasePower power, GameObject target, int priority = 1) : base(power, target, priority)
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
