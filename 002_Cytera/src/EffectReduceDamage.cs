/*
 * Shrinks incoming damage. When successful and facing an EffectApplyDamage from a power carrying
 * the required tag, or any power if the tag is empty, it rewrites that damage and queues itself as
 * a modifier. The cut comes from mPowerValue, which is assigned only inside FlyText, so the
 * reduction uses the value from the last FlyText call, or -1 before any.
 */
using UnityEngine;
using System.Linq;

/// <summary>
/// Event to Reduce Damage
/// </summary>
[System.Serializable]
public class EffectReduceDamage : BaseEffect
{
    private float mAttackAddition = 0;
    private float mAttackMultiplier = 0;
    private float mReduceDamage = -1;
    private float mPowerValue = -1;

    private PowerComponent.PowerSourceType mAttackSource = PowerComponent.PowerSourceType.None;
    private string mAttackSourceTag = string.Empty;

    public EffectReduceDamage(BasePower power, GameObject target, int priority = 1) : base(power, target, priority)
    {
    }

    public void SetSource(PowerComponent.PowerSourceType source, string sourceTag)
    {
        mAttackSource = source;
        mAttackSourceTag = sourceTag;
    }

    public void SetMultiplier(float attackMultiplier)
    {
        mAttackMultiplier = attackMultiplier;
    }

    public void SetAddition(float attackAddition)
    {
        mAttackAddition = attackAddition;
    }

    /// <summary>
    /// Here TargetAffectedAttribute reads the owner's HP, not the target's. A nonzero multiplier
    /// replaces the addition: source One with multiplier 0.25 gives 0.25, while multiplier 0 with
    /// addition 4 gives 5.
    /// </summary>
    private float GetPowerValue()
    {
        float power = 0;
        switch (mAttackSource)
        {
            // flat value of 1
            case PowerComponent.PowerSourceType.One:
				power = 1;
				break;
            // card attack value
			case PowerComponent.PowerSourceType.OwnerPowerValue:
				power = CardUtils.CurrentAttack(parentPower.Owner());
				break;
            // card current health
			case PowerComponent.PowerSourceType.TargetAffectedAttribute:
				power = CardUtils.CurrentHP(parentPower.Owner());
				break;
            // count of squadmates with tag
			case PowerComponent.PowerSourceType.TaggedAllyCount:
				power = SquadUtils.GetTaggedAllyCount(mAttackSourceTag, parentPower.Owner());
				break;
            // card attack value (of target)
        case PowerComponent.PowerSourceType.TargetPowerValue:
				power = CardUtils.CurrentAttack(TargetCard());
				break;
            case PowerComponent.PowerSourceType.OwnerHitChanceValue:
				power = CardUtils.HitChance(parentPower.Owner());
				break;
		}

		// if damage multiplier isn't zero, calculate with multiplier, otherwise add the addition
        if (mAttackMultiplier == 0)
		{
			power += mAttackAddition;
		}
		else
		{
			power *= mAttackMultiplier;
		}

        return power;
    }

    /// <summary>
    /// With a nonzero multiplier, mPowerValue acts as a fraction: input 40 with 0.25 gives 30.
    /// Otherwise it is subtracted: input 12 with 5 gives 7.
    /// </summary>
    private float ReduceDamage(float input)
    {
        float output = 0;
        if (mAttackMultiplier != 0)
        {
            output = input * (1 - mPowerValue);
        }
        else
        {
            output = input - mPowerValue;
        }

        return output;
    }

    /// <summary>
    /// Repeats the tag check against the power's tag list; when nothing matches, the input is
    /// stored unchanged, so the damage passes through.
    /// </summary>
    private void CalculateReduceValue(float input, BasePower power)
    {
        if (mTag != string.Empty)
        {
            bool match = false;
            for (int i = 0; i < power.GetPowerTags().Count; i++)
            {
                if (mTag == power.GetPowerTags()[i])
                {
                    match = true;
                    break;
                }
            }

            if (!match)
            {
                mReduceDamage = input;
                return;
            }
        }

        mReduceDamage = ReduceDamage(input);
    }

    protected override void Do_ModifyEffect(BaseEffect effect)
    {
        // Only successful effects act, and the tag filter returns before any change when the
        // damaging power lacks the tag.
        if (effect is EffectApplyDamage && IsSuccessful())
        {
            EffectApplyDamage tempEffectDamage = effect as EffectApplyDamage;

            if (mTag != string.Empty)
            {
                if (!tempEffectDamage.ParentPower().GetPowerTags().Contains(mTag))
                {
                    return;
                }
            }

            CalculateReduceValue(tempEffectDamage.mDamage, tempEffectDamage.ParentPower());
            tempEffectDamage.mDamage = mReduceDamage;
            tempEffectDamage.QueueModifyEffect(this);

            TriggerCharge();
        }
    }

    public override void FlyText(Cytera.Core.BaseEvent parentEvent, IFlyingTextActor actor, IFlyingTextActor target)
    {
        // This is the only place mPowerValue is refreshed, so it runs before any event check.
        mPowerValue = GetPowerValue();

        if (parentEvent is EffectAppliedEvent)
        {
            if (target != null)
            {
                // The color sign follows mPowerValue: positive values use GetTextColor(1), all
                // others GetTextColor(-1).
                target.FlyText(GetAppliedShieldText(), GetTextColor(isShieldModifierPositive() ? 1 : -1));
            }
        }
    }

    public string GetAppliedShieldText()
    {
        string result = string.Empty;

        // attack multiplier = 0 means we add
        if (mAttackMultiplier == 0)
        {
            // Flat shield: a sign, then the truncated value, so 5.7 shows as '+5'.
            result = string.Format("{0}{1}",
                mPowerValue > 0 ? "+" : "-",
                (int)mPowerValue
            );
        }
        else
        {
            // Percent shield: the multiplier scaled by GameConstants.ONE_HUNDRED_PERCENT, with up
            // to seven significant digits, then '%'.
            result = string.Format("{0:G7}{1}",
                (mAttackMultiplier * GameConstants.ONE_HUNDRED_PERCENT),
                "%"); 
        }

        // The tokens are set before GetText is called for the chosen key.
        GameManager.TextManager.SetTokenValue("PowerShieldAmount", result);

        string locKey = string.Empty;
        if (string.IsNullOrEmpty(mTag))
        {
            locKey = "FLYING_SHIELD_TEXT";
        }
        else
        {
            // A tagged shield uses the versus text and also fills the tag-type token with the
            // tag's localized name.
            locKey = "FLYING_SHIELD_TEXT_VS";
            GameManager.TextManager.SetTokenValue("PowerTagType", GameManager.TextManager.GetText(BasePower.GetPowerTagLocKey(mTag)));
        }

        return GameManager.TextManager.GetText(locKey);
    }

    public bool isShieldModifierPositive()
    {
        return mPowerValue > 0;
    }

}
