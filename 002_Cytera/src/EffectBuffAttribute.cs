/*
 * Changes one attribute of the target card through its Attacker component, by addition or by
 * multiplication, and reverses that change on removal. Do_ApplyEffect reads a source value and
 * stores it in mBuffSourceValue. It takes the multiply path when both the multiplier and the
 * source value are nonzero, and Do_RemoveEffect takes the matching branch with the negated amount.
 * For the tagged-ally-count source, HandleEntityKilled re-reads the count after a death and
 * applies only the difference. mFinalValue holds the last applied change, which FlyText turns into
 * percent or turn-count text.
 */
using UnityEngine;
using System;
using System.Linq;

/// <summary>
/// [Buff/Debuff] an attack, either by adding/subtracting or multiplying the current value
/// </summary>

[System.Serializable]
public class EffectBuffAttribute : BaseEffect
{
    // Using Addition
    public float mBuffAmountAddition = 0;

    // Using Multipliers
    public float mBuffAmountMultiply = 0;

    // Where the buff's source value comes from
    public PowerComponent.PowerSourceType mBuffSource = PowerComponent.PowerSourceType.None;
    /// <summary>
    /// The source value used at apply time; removal and the death update rely on it to undo exactly
    /// what was applied.
    /// </summary>
    private float mBuffSourceValue = 0;

    // The TAG to use with mBuffSource (when using ppowerTaggedAllyCount)
    private string mBuffSourceTag = string.Empty;

    // Final computed change value
    public float mFinalValue = 0;

    // Backup value for status
    public float mBackupValue = 0;

    public EffectBuffAttribute(BasePower power, GameObject target, int priority = 1) : base(power, target, priority)
    {
        Cytera.Core.GameLog.Log("Creating effect buff attribute with power " + parentPower, "POWERS");
    }

    public void SetSourceTag(string tag)
    {
        mBuffSourceTag = tag;
    }

    /// <summary>
    /// Each listed source returns its own value; any other source, including None, falls out of the
    /// switch and returns 1. The tag argument reaches only the TargetAffectedAttribute case, and
    /// Do_ApplyEffect calls this without one.
    /// </summary>
    private float GetSourceValue(string tag = "")
    {
        switch (mBuffSource)
        {
            case PowerComponent.PowerSourceType.One :
                return 1;
            case PowerComponent.PowerSourceType.OwnerPowerValue :
                return CardUtils.CurrentAttack(parentPower.Owner());
            case PowerComponent.PowerSourceType.TargetAffectedAttribute :
                return TargetCard().GetComponent<Attacker>().GetAttributeValue(mAttribute, tag);
            case PowerComponent.PowerSourceType.TaggedAllyCount :
                return SquadUtils.GetTaggedAllyCount(mBuffSourceTag, parentPower.Owner());
            case PowerComponent.PowerSourceType.TargetPowerValue :
                return CardUtils.CurrentAttack(TargetCard());
            case PowerComponent.PowerSourceType.OwnerHitChanceValue :
                return CardUtils.HitChance(parentPower.Owner());
        }
        return 1;
    }

    protected override void Do_ApplyEffect()
    {
        mBuffSourceValue = GetSourceValue();

        Cytera.Core.GameLog.Log("Creating applying buff attribute with power " + parentPower, "POWERS");

        // multiplier intended to be multiplier of source value; AND source value present/nonzero
        if (mBuffAmountMultiply != 0 && mBuffSourceValue != 0)
        {
            // Multiply path: three tagged allies with multiplier 0.05 pass 0.15 to
            // Attacker.Multiply.
            ApplyBuffMultiply(mBuffSourceValue * mBuffAmountMultiply, "applied", mTag);
        }
        else
        {
            // The addition path also adds the source value, so with the default source of 1 and
            // addition 0.2 the attribute changes by 1.2. This path is also taken when the source
            // value is 0, which leaves just the addition.
            ApplyBuffAddition(mBuffSourceValue + mBuffAmountAddition, "applied", mTag);
        }
    }

    protected override void Do_RemoveEffect()
    {
        // The test below is the logical negation of the one in Do_ApplyEffect, so removal takes
        // the same branch and negates the same amount. This holds only while mBuffSourceValue is
        // unchanged, or kept current by HandleEntityKilled.
        Cytera.Core.GameLog.Log("Removing effect buff attribute with power " + parentPower, "POWERS");

        // multiplier intended to be multiplier of source value; OR source value absent/zero
        if (mBuffAmountMultiply == 0 || mBuffSourceValue == 0)
        {
            // we're removing, so invert the value
            ApplyBuffAddition(-(mBuffAmountAddition + mBuffSourceValue), "removed", mTag);
        }
        else
        {
            ApplyBuffMultiply(-(mBuffAmountMultiply * mBuffSourceValue), "removed", mTag);
        }
    }

    protected override bool HandleEntityKilled(EntityKilledEvent evt)
    {
        // Only the tagged-ally-count source depends on who is alive, so other sources ignore
        // deaths. Nothing changes unless the count differs from the stored one.
        if (mBuffSource == PowerComponent.PowerSourceType.TaggedAllyCount)
        {
            int targetValue = SquadUtils.GetTaggedAllyCount(mBuffSourceTag, parentPower.Owner());
            if (mBuffSourceValue != targetValue)
            {
                // Killing a card: update effect's value to latest
                if (TargetCard() != null)
                {
                    // Must run before mBuffSourceValue is updated, because the difference is taken
                    // against the old count: 3 allies dropping to 2 with multiplier 0.05
                    // multiplies by -0.05.
                    ApplyBuffModify(targetValue);
                }

                // latest target count matched to current
                if (parentPower.Owner() != null)
                {
                    // Storing the new count lets a later Do_RemoveEffect undo the current total
                    // rather than the original one.
                    mBuffSourceValue = targetValue;

                    // Handle floating text on the owner's paper doll
                    if (parentPower.Owner().GetComponent<DollLink>().PaperDollInstance != null)
                    {
                        // Text goes to the paper doll's PaperDollHandler, falling back to a
                        // PortraitCardHandler when the instance has none.
                        IFlyingTextActor charDoll = parentPower.Owner().GetComponent<DollLink>().PaperDollInstance.transform.GetComponentInChildren<PaperDollHandler>();
                        if (charDoll == null)
                        {
                            charDoll = parentPower.Owner().GetComponent<DollLink>().PaperDollInstance.transform.GetComponentInChildren<PortraitCardHandler>();
                        }

                        if (charDoll != null)
                        {
                            // Somehow, the paper doll is getting powers not bound to the paper doll... so make sure it's owner is not the card killed
                            if (mParentPowerOwner != evt.Entity())
                            {
                                // Skipped when the killed entity is the power's owner.
                                FlyText(evt, charDoll, charDoll);
                            }
                        }
                    }
                }
            }
        }

        return false;
    }

    protected override void Do_OngoingEffect()
    {
        Cytera.Core.GameLog.Log("[EffectBuffAttribute] checking ongoing effect" + parentPower + " with source value " + mBuffSourceValue + " and multiplier " + mBuffAmountMultiply + " and addition " + mBuffAmountAddition, "POWERS");
    }

    /// <summary>
    /// Records whatever Attacker.Modify returns, not the requested amount. A missing or dead target
    /// leaves both the attribute and mFinalValue untouched.
    /// </summary>
    private void ApplyBuffAddition(float amount, string action, string tag)
    {
        if (TargetCard() != null && CardUtils.IsAlive(TargetCard()))
        {
            Attacker attacker = TargetCard().GetComponent<Attacker>();

            mFinalValue = attacker.Modify(amount, mAttribute, tag);
        }
    }

    /// <summary>
    /// Applies only the difference between the new and stored source values, scaled by the
    /// multiplier when one is set. It stores that difference in mFinalValue, so FlyText shows the
    /// change rather than the total.
    /// </summary>
    private void ApplyBuffModify(float newSourceValue)
    {
        if (TargetCard() != null && CardUtils.IsAlive(TargetCard()) && this != null)
        {
            Attacker attacker = TargetCard().GetComponent<Attacker>();

            // remove old difference, add in new value
            if (mBuffAmountMultiply != 0)
            {
                attacker.Multiply((newSourceValue - mBuffSourceValue) * mBuffAmountMultiply, mAttribute, mTag);
                mFinalValue = (newSourceValue - mBuffSourceValue) * mBuffAmountMultiply;
            }
            else
            {
                attacker.Modify(newSourceValue - mBuffSourceValue, mAttribute, mTag);
                mFinalValue = (newSourceValue - mBuffSourceValue);
            }
        }
    }

    /// <summary>
    /// Unlike the addition path, this checks only that the target is alive, and it sets mFinalValue
    /// to the requested amount.
    /// </summary>
    private void ApplyBuffMultiply(float amount, string action, string tag)
    {
        if (CardUtils.IsAlive(TargetCard()))
        {
            Attacker attacker = TargetCard().GetComponent<Attacker>();

            attacker.Multiply(amount, mAttribute, tag);
            mFinalValue = amount;
        }
    }

    /// <summary>
    /// Does the same work as ApplyBuffMultiply: multiplies the attribute by the amount and records
    /// that amount in mFinalValue.
    /// </summary>
    private void ApplySourceValue(float amount, string action, string tag)
    {
        if (CardUtils.IsAlive(TargetCard()))
        {
            Attacker attacker = TargetCard().GetComponent<Attacker>();

            attacker.Multiply(amount, mAttribute, tag);
            mFinalValue = amount;
        }
    }

    public override void FlyText(Cytera.Core.BaseEvent parentEvent, IFlyingTextActor actor, IFlyingTextActor target)
    {
        if (target != null)
        {
            // Only applied and card-dead events produce text. Each attribute case below builds its
            // own string, and attributes that are not listed produce none.
            if (parentEvent is EffectAppliedEvent || parentEvent is CardDeadEvent)
            {
                string flyText = string.Empty;
                Color textColor = GameConstants.FLYTEXT_NEUTRAL_COLOR;
                float buffValue = mFinalValue;

                switch (mAttribute)
                {
                    // Both branches format alike: a sign, then the magnitude scaled by
                    // GameConstants.ONE_HUNDRED_PERCENT, a percent sign and the dodge label.
                    case PowerComponent.AttributeType.BuffDodgeChance:
                        if (mBuffAmountMultiply != 0)
                        {
                            flyText = (buffValue > 0 ? "+" : "-") + Mathf.Abs(buffValue * GameConstants.ONE_HUNDRED_PERCENT) + "% " + GameManager.TextManager.GetText("POWER_DODGED");
                        }
                        else
                        {
                            flyText = (buffValue > 0 ? "+" : "-") + Mathf.Abs(buffValue * GameConstants.ONE_HUNDRED_PERCENT) + "% " + GameManager.TextManager.GetText("POWER_DODGED");
                        }
                        break;
                    // Power charge keeps the raw sign and adds '+' only for positive values.
                    case PowerComponent.AttributeType.BuffPowerCharge:
                        flyText = (buffValue > 0 ? "+" : string.Empty) + buffValue * GameConstants.ONE_HUNDRED_PERCENT + "% " + GameManager.TextManager.GetText( "POWER_BUFF_POWER_CHARGE");
                        break;
                    case PowerComponent.AttributeType.BuffHitChance:
                        if (mBuffAmountMultiply != 0)
                        {
                            flyText = (buffValue > 0 ? "+" : "-") + Mathf.Abs(buffValue * GameConstants.ONE_HUNDRED_PERCENT) + "% " + GameManager.TextManager.GetText("POWER_BUFF_HIT_CHANCE");
                        }
                        else
                        {
                            flyText = (buffValue > 0 ? "+" : "-") + Mathf.Abs(buffValue * GameConstants.ONE_HUNDRED_PERCENT) + "% " + GameManager.TextManager.GetText("POWER_BUFF_HIT_CHANCE");
                        }
                        break;
                    // Suppress text shows the remaining turns instead of an amount and uses the
                    // negative color, which also keeps the color override below from replacing it.
                    case PowerComponent.AttributeType.BuffSuppressPower:
                    case PowerComponent.AttributeType.BuffSuppressPowersWithTag:
                        flyText = string.Format("{0} {1} {2}:", GameManager.TextManager.GetText("POWER_BUFF_SUPPRESS"), durationRemaining, GameManager.TextManager.GetText("BATTLE_TURNS"));
                        textColor = GameConstants.FLYTEXT_NEGATIVE_COLOR;
                        break;
                    case PowerComponent.AttributeType.BuffSuppressCharacter:
                        flyText = string.Format("{0} {1} {2}", GameManager.TextManager.GetText("POWER_CHARACTER_SUPPRESS"), durationRemaining, GameManager.TextManager.GetText("BATTLE_TURNS"));
                        textColor = GameConstants.FLYTEXT_NEGATIVE_COLOR;
                        break;
                    // A zero attack change flies nothing. Additive changes keep the raw scaled
                    // value, with '+' only when positive.
                    case PowerComponent.AttributeType.Attack:
                        if (buffValue != 0)
                        {
                            if (mBuffAmountMultiply != 0)
                            {
                                flyText = (buffValue > 0 ? "+" : "-") + Mathf.Abs(buffValue * GameConstants.ONE_HUNDRED_PERCENT) + "% " + GameManager.TextManager.GetText("POWER_BUFF_ATTACK");
                            }
                            else
                            {
                                flyText = (buffValue > 0 ? "+" : string.Empty) + buffValue * GameConstants.ONE_HUNDRED_PERCENT + "% " + GameManager.TextManager.GetText("POWER_BUFF_ATTACK");
                            }
                        }
                        break;
                    default:
                        break;
                }

                // When a tag is set, its localized label is appended to any text that was built.
                if (flyText != string.Empty && mTag != string.Empty)
                {
                    flyText = flyText + " " + GameManager.TextManager.GetTextByKey( BasePower.GetPowerTagLocKey(mTag) );
                }

                if (textColor == GameConstants.FLYTEXT_NEUTRAL_COLOR)
                {
                    //override if the flying text was NOT a "SUPPRESS"

                    textColor = GetTextColor((int)(buffValue * GameConstants.ONE_HUNDRED_PERCENT));
                }

                if (flyText != string.Empty)
                {
                    target.FlyText(flyText, textColor);
                }
            }           
        }
    }

}
