using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Alters targeting behavior; affects how things enemies prefer to target at battle beginning
/// </summary>

[System.Serializable]
public class EffectForceTarget : BaseEffect
{
    // The card that attackers are made to prefer or avoid
    public GameObject mAffectedTarget;

	public string flyText = string.Empty;

	public EffectForceTarget(BasePower power, GameObject target, int priority = 1) : base(power, target, priority)
	{

	}

    // true: card attracts random attackers; false: card repels attackers
    private bool mAttract = true;

	public void SetValue(float amount)
	{
        // Zero and negative amounts make the card repel attackers.
        mAttract = (amount > 0) ? true : false;
    }

	protected override void Do_ApplyEffect()
	{
	    // The priority entry lives on the target card and names mAffectedTarget as preferred or
	    // avoided. The component is added on first use.
	    PriorityTargetComponent priorityHandler = TargetCard().GetComponent<PriorityTargetComponent>();
        if (priorityHandler == null)
        {
            priorityHandler = TargetCard().AddComponent<PriorityTargetComponent>();
        }

        priorityHandler.Add(mAffectedTarget, mAttract ? PriorityTargetComponent.PriorityType.Forced : PriorityTargetComponent.PriorityType.Avoided);
    }

    protected override void Do_RemoveEffect()
    {
        PriorityTargetComponent priorityHandler = TargetCard().GetComponent<PriorityTargetComponent>();
        if (priorityHandler != null)
        {
            // Removal has to pass the same priority type as Add did, so mAttract must not change
            // between applying and removing.
            priorityHandler.Remove(mAffectedTarget, mAttract ? PriorityTargetComponent.PriorityType.Forced : PriorityTargetComponent.PriorityType.Avoided);
        }
    }

    public override void FlyText(Cytera.Core.BaseEvent parentEvent, IFlyingTextActor actor, IFlyingTextActor target)
    {
        Color textColor;
        string flyingText = string.Empty;

        if (mAttract)
        {
            flyingText = GameManager.TextManager.GetText("POWER_BUFF_AGGRO_ACTIVE");
            textColor = GameConstants.FLYTEXT_POSITIVE_COLOR;
        }
        else
        {
            flyingText = GameManager.TextManager.GetText("POWER_BUFF_AGGRO_PASSIVE");
            textColor = GameConstants.FLYTEXT_POSITIVE_COLOR;
        }

        flyText = string.Format(
            "{0} {1}",
            flyingText, 
            CardUtils.GetName(mAffectedTarget)
        );
        if (target != null && flyText != string.Empty)
        {
            // don't fly aggro text if we've added aggro to an enemy already with a matching string
            if (!target.HasText(flyingText))
            {
                target.FlyText(flyText, textColor);
            }
        }
    }

    protected override bool HandleEntityKilled(EntityKilledEvent evt)
    {
        // Removed as soon as the preferred or avoided card dies, so no priority points at a dead
        // card.
        if (mTargetCard != null && evt.Entity() == mAffectedTarget)
        {
			RemoveNow();
		}

		return false;
    }
}
