using UnityEngine;

/// <summary>
/// Event to Apply Damage
/// </summary>
[System.Serializable]
public class EffectApplyDamage : BaseEffect
{
    // Store the amount of damage for this effect
    public float mDamage;

    /// <summary>
    /// The addition is used only while the multiplier is zero. Any nonzero multiplier makes this
    /// value ignored.
    /// </summary>
    private float mAttackAddition = 0;
    private float mAttackMultiplier = 0;

    /// <summary>
    /// None, or any source the switch does not list, gives a base of 0, so the damage is just the
    /// addition, or 0 when a multiplier is set.
    /// </summary>
    private PowerComponent.PowerSourceType mAttackSource = PowerComponent.PowerSourceType.None;
    private string mAttackSourceTag = string.Empty;

    public EffectApplyDamage(BasePower power, GameObject target, int priority = 1) : base(power, target, priority)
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
    /// The source value is either scaled or offset, never both. With an owner attack of 4:
    /// multiplier 1.5 gives 6, and multiplier 0 with addition 2 also gives 6.
    /// </summary>
    private float CalculateDamage()
    {
        float power = 0;
        switch (mAttackSource)
        {
            case PowerComponent.PowerSourceType.One:
                power = 1;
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
        mDamage = CalculateDamage();
    }

    // Apply the damage to the target
    protected override void Do_OngoingEffect()
    {
        // Timed effects deal their damage on each ongoing tick. Instant ones deal it in
        // Do_ApplyEffect, so each path handles only its own case.
        if (mDuration > 0)
        {
            DoDamage();
        }
    }

    private void DoDamage()
    {
        // check if target card is alive first
        if (CardUtils.IsAlive(TargetCard()))
        {
            Killable killable = TargetCard().GetComponent<Killable>();
            Assert.Test(killable != null, "Assert Failed");

            // Negative damage heals by its size and never past max. The cast truncates toward
            // zero: 2.9 deals 2, and -2.7 heals 2.
            if (mDamage >= 0)
            {
                killable.Damage((int)mDamage);
            }
            else if (mDamage < 0)
            {
                killable.Heal(-(int)mDamage, false);
            }
        }
    }

    // Update the Power with the Damage
    protected override void Do_ApplyEffect()
    {
        // if this effect was not Instant in nature, it's time has already elapsed, so don't apply
        if (mDuration > 0)
        {
            // bail early
            return;
        }

        DoDamage();

    }

    /// <summary>
    /// Numbers fly once per hit: on apply for instant damage, on each tick for timed damage, and
    /// always for response events.
    /// </summary>
    public override void FlyText(Cytera.Core.BaseEvent parentEvent, IFlyingTextActor actor, IFlyingTextActor target)
    {
        if (target != null)
        {
            // only fly damage numbers when this is a durationless damage event
            if (
                (mDuration <= 0 && parentEvent is EffectAppliedEvent) ||
                (parentEvent is EffectResponseEvent) ||
                (parentEvent is EffectOngoingEvent && mDuration > 0)
                )
            {
                // Is the damage zero?
                if (mDamage == 0)
                {
                    target.FlyText(GameManager.TextManager.GetText("BATTLE_NO_DAMAGE", true), GetTextColor());
                }
                else
                {
                    float damageValue = mDamage;

                    // if damage is between -1 and 1 (but non-zero), force '+1' for '-1' ('-1' for '+1')
                    if (Mathf.Abs(damageValue) < 1f)
                    {
                        // A nonzero value never shows as 0. For example, 0.4 shows as "-1 HP" and
                        // -0.3 shows as "+1 HP".
                        damageValue = Mathf.Sign(damageValue) * 1f;
                    }


                    // The sign is inverted for display. Damage 5 shows "-5 HP", and -5 (a heal)
                    // shows "+5 HP".
                    string flyText = string.Format("{0}{1} {2}",
                        (damageValue < 0) ? "+" : string.Empty,
                        (-(int)damageValue).ToString(),
                        GameManager.TextManager.GetText("BATTLE_HP", true));

                    // The colour gets a signed percent, so damage 2 passes -200.
                    target.FlyText(
                        flyText,
                        GetTextColor(-(int)(damageValue * GameConstants.ONE_HUNDRED_PERCENT))
                    );
                }
            }
        }
    }
}
