/*
 * Turns incoming damage into reflected damage. When this effect is successful and meets an
 * EffectApplyDamage whose power carries the required tag, or any power if the tag is empty, it
 * sets that damage to zero. It then registers a new EffectApplyDamage of the same amount against
 * the damage effect's acting card, or a miss response if the amount is zero. FlyText reports the
 * outcome from the stored amount.
 */
using UnityEngine;
using System.Linq;
using Cytera.LaunchPadFramework;

[System.Serializable]
public class EffectAvoidAndReflect : BaseEffect
{
    public float mAttackAddition = 0;

    private float mAttackMultiplier = 0;
    /// <summary>
    /// Starts at -1; FlyText compares it with zero to pick between the deflected and reflected
    /// text.
    /// </summary>
    private float mReflectedDamage = -1;
    private float mReduceDamage = -1;

    private PowerComponent.PowerSourceType mAttackSource = PowerComponent.PowerSourceType.None;
    private string mAttackSourceTag = string.Empty;

	public EffectAvoidAndReflect(BasePower power, GameObject target, int priority = 1) : base(power, target, priority)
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
    /// The One source passes the input through instead of 1; the other sources ignore the input,
    /// and None starts from 0. A nonzero multiplier replaces the addition: input 8 with multiplier
    /// 0.5 gives 4, while multiplier 0 with addition 2 gives 10.
    /// </summary>
    private float CalculateDamage(float input)
    {
        float power = 0;
        switch (mAttackSource)
        {
            case PowerComponent.PowerSourceType.One:
                power = input;
                break;
            case PowerComponent.PowerSourceType.OwnerPowerValue:
                power = CardUtils.CurrentAttack(parentPower.Owner());
                break;
            case PowerComponent.PowerSourceType.TargetAffectedAttribute:
                power = CardUtils.CurrentHP(TargetCard());
                break;
            case PowerComponent.PowerSourceType.TaggedAllyCount:
                power = SquadUtils.GetTaggedAllyCount(mAttackSourceTag, parentPower.Owner());
                break;
            case PowerComponent.PowerSourceType.TargetPowerValue:
                power = CardUtils.CurrentAttack(TargetCard());
                break;
            case PowerComponent.PowerSourceType.OwnerHitChanceValue:
                power = CardUtils.HitChance(parentPower.Owner());
                break;
        }

        // if damage multiplier isn't zero, calculate with multiplier, otherwise add the addition
        if (mAttackMultiplier != 0)
        {
            power *= mAttackMultiplier;
        }
        else
        {
            power += mAttackAddition;
        }

        return power;
    }

    // Calculate how much damage will be applied
    protected override void Do_PrepareEffect(BaseEffect effect)
    {
        // Only another EffectAvoidAndReflect is handled: its multiplier plus its addition become
        // the input to this effect's CalculateDamage.
        if(effect is EffectAvoidAndReflect)
        {
            EffectAvoidAndReflect tempEffectAvoid = effect as EffectAvoidAndReflect;
            mReflectedDamage = CalculateDamage(tempEffectAvoid.mAttackMultiplier + tempEffectAvoid.mAttackAddition);
        }
    }

    protected override void Do_ModifyEffect(BaseEffect effect)
    {
        if (effect is EffectApplyDamage && IsSuccessful())
        {
            EffectApplyDamage tempEffectDamage = effect as EffectApplyDamage;

            // With a tag set, damage from powers that lack it passes through unchanged.
            if (mTag != string.Empty)
            {
                if (!tempEffectDamage.ParentPower().GetPowerTags().Contains(mTag))
                {
                    return;
                }
            }

            // The full incoming amount is kept before the damage is zeroed, so incoming 12 leaves
            // the target taking 0 and sends 12 at the acting card.
            mReflectedDamage = tempEffectDamage.mDamage;
            
            mReduceDamage = 0;

            tempEffectDamage.mDamage = mReduceDamage;

            //fly reflect damage text
            if (mReflectedDamage == 0)
            {
                // With nothing to reflect, a miss effect is created, marked as a miss and tied to
                // the blocked damage. It is added to the power's effects and queued as a response.
                EffectMissAttack missEffect = new EffectMissAttack((tempEffectDamage).ParentPower(), (tempEffectDamage).ActingCard());
                missEffect.flyText = GameManager.TextManager.GetText("BATTLE_MISS");
                missEffect.responseEvent = new EffectResponseReflectionEvent(effect); //map damage effect to blocked effect
                (missEffect.responseEvent as EffectResponseReflectionEvent).SetMiss();
                tempEffectDamage.ParentPower().Effects().Add(missEffect);

                tempEffectDamage.QueueModifyEffect(this);
                tempEffectDamage.QueueResponseEffect(missEffect);
            }
            else
            {
                // The reflected damage is added to the parent power's effects, and only the modify
                // is queued in this branch.
                EffectApplyDamage reflectEffect = new EffectApplyDamage(tempEffectDamage.ParentPower(), tempEffectDamage.ActingCard());
                reflectEffect.mDamage = mReflectedDamage;
                tempEffectDamage.ParentPower().Effects().Add(reflectEffect);

                tempEffectDamage.QueueModifyEffect(this);
            }

            TriggerCharge();
        }
    }

    public override void FlyText(Cytera.Core.BaseEvent parentEvent, IFlyingTextActor actor, IFlyingTextActor target)
    {
        if (parentEvent is EffectModifiedEvent)
        {
            if (target != null)
            {
                if (mReflectedDamage == 0)
                {
                    target.FlyText(GameManager.TextManager.GetText("EFFECT_DEFLECTED"), Color.white);
                }
                else
                {
                    target.FlyText(  GameManager.TextManager.GetText("EFFECT_REFLECTED") , Color.white);
                }
            }
        }
    }

    protected override bool HandleEffectRemovedEvent(EffectRemovedEvent evt)
    {
        // Stops this effect's post-visual particles when an EffectForceTarget of the same power is
        // removed; the method always returns false.
        if (evt.Effect() is EffectForceTarget && evt.Effect().ParentPower() == ParentPower() && mPostVisual != null)
        {
            BasePower.DisableParticleEmitters(mPostVisual.transform);
        }

        return false;
    }


}
