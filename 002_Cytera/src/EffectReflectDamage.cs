/*
 * Reflects a share of incoming damage without reducing it. For each EffectApplyDamage from a power
 * carrying the required tag, or any power if the tag is empty, it computes a reflected amount from
 * the incoming damage. It then queues a response: either a new EffectApplyDamage against the
 * damage effect's acting card, or a miss effect when the amount is zero. FlyText reports
 * deflection or reflection.
 */
using UnityEngine;
using System.Linq;

/// <summary>
/// Event to Reflect Damage
/// </summary>
[System.Serializable]
public class EffectReflectDamage : BaseEffect
{
    public float mAttackAddition = 0;

    private float mAttackMultiplier = 0;

    /// <summary>
    /// Starts at -1; FlyText picks the deflected text only when this is exactly zero.
    /// </summary>
    private float mReflectedDamage = -1;

    private PowerComponent.PowerSourceType mAttackSource = PowerComponent.PowerSourceType.None;
    private string mAttackSourceTag = string.Empty;

	public EffectReflectDamage(BasePower power, GameObject target, int priority = 1) : base(power, target, priority)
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
    /// With source One, the incoming damage is the base: incoming 20 with multiplier 0.5 reflects
    /// 10, and with multiplier 0 and addition 3 reflects 23. The other sources ignore the input,
    /// and None starts from 0.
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

    // Calculate reflected damage
    protected override void Do_PrepareEffect(BaseEffect effect)
    {
        // Only another EffectReflectDamage is handled, with its multiplier and addition summed as
        // the input.
        if (effect is EffectReflectDamage)
        {
            EffectReflectDamage tempEffectAvoid = effect as EffectReflectDamage;
            mReflectedDamage = CalculateDamage(tempEffectAvoid.mAttackMultiplier + tempEffectAvoid.mAttackAddition);
        }
    }

    protected override void Do_ModifyEffect(BaseEffect effect)
    {
        // Every damage effect that passes the tag filter below is handled, and its own damage
        // value is never changed here.
        if (effect is EffectApplyDamage)
        {
            EffectApplyDamage tempEffectDamage = effect as EffectApplyDamage;

            if (mTag != string.Empty)
            {
                if (!tempEffectDamage.ParentPower().GetPowerTags().Contains(mTag))
                {
                    return;
                }
            }

            // Recomputed from the incoming damage, overwriting anything Do_PrepareEffect stored.
            mReflectedDamage = CalculateDamage(tempEffectDamage.mDamage);

            if (mReflectedDamage == 0)
            {
                // A zero result creates a miss effect on the acting card and registers it with the
                // power. Its response event is marked as a miss and tied to the blocked damage,
                // and the effect is queued as a response.
                EffectMissAttack missEffect = new EffectMissAttack((tempEffectDamage).ParentPower(), (tempEffectDamage).ActingCard());
                missEffect.flyText = GameManager.TextManager.GetTextByKey("BATTLE_MISS");
                missEffect.responseEvent = new EffectResponseReflectionEvent(effect); // map damage effect to blocked effect
                (missEffect.responseEvent as EffectResponseReflectionEvent).SetMiss();
                tempEffectDamage.ParentPower().Effects().Add(missEffect);

                tempEffectDamage.QueueModifyEffect(this);
                tempEffectDamage.QueueResponseEffect(missEffect);
            }
            else
            {
                // A nonzero result is queued as a response damage effect against the acting card,
                // tied to the blocked damage. Unlike the miss, it is not added to the power's
                // effect list.
                EffectApplyDamage reflectEffect = new EffectApplyDamage(tempEffectDamage.ParentPower(), tempEffectDamage.ActingCard());
                reflectEffect.mDamage = mReflectedDamage;
                reflectEffect.responseEvent = new EffectResponseReflectionEvent(effect); // map damage effect to blocked effect

                tempEffectDamage.QueueModifyEffect(this);
                tempEffectDamage.QueueResponseEffect(reflectEffect);
                
            }
            
            TriggerCharge();
        }
    }

    public override void FlyText(Cytera.Core.BaseEvent parentEvent, IFlyingTextActor actor, IFlyingTextActor target)
    {
        // EffectModifiedEvent happens before the effect's applied; which also FlyText's the "shield reduction" numbers...
        if (parentEvent is EffectModifiedEvent)
        {
            if (target != null)
            {
                // Zero shows the deflected text; any other value shows the reflected one.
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
}
