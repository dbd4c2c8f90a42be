/*
 * Turns the attribute chosen for a power into effect objects on the power's targets. Execute reads
 * the attribute, tag and CantMiss options and widens the targets with AddTargetsInRange. It then
 * builds one effect per target, of the class that matches the attribute, and adds it to
 * power.Effects(). For non-stackable powers, an effect of the same kind already on the target is
 * removed first. Damage and buff attributes first go through PerformMissDodgeCheck. That check
 * caches each target's hit and dodge rolls in the power's shared component data, so later
 * components of the same power reuse the same outcome.
 */
using UnityEngine;
using System.Collections.Generic;

public class PCEffectAttribute:PowerComponent
{
    /// <summary>
    /// Holds the attribute from the latest Execute; PerformMissDodgeCheck stamps its miss and dodge
    /// effects with it, so it must be set before any check runs.
    /// </summary>
    private AttributeType mType;
	private string mTag;
	/// <summary>
	/// Read from component index 0's "CantMiss" option rather than this component's index; when
	/// true the hit roll is skipped but the dodge roll still runs.
	/// </summary>
	private bool mCantMiss;
	
	/// <summary>
	/// Shared by every instance and filled once by the static constructor.
	/// </summary>
	private static List<ParamDef> _paramDefs; 
	static PCEffectAttribute()
    {
        _paramDefs = new List<ParamDef>();
		AddParamDefaults(_paramDefs);
		// The default 0 casts to Health, the first AttributeType member.
		_paramDefs.Add(new ParamDef("Attribute", typeof(AttributeType), 0));
		_paramDefs.Add(new ParamDef("Power Tag", typeof(string), string.Empty));
    }
	
	public override List<ParamDef> GetParamDefs()
	{
		return _paramDefs;
	}
	
	//Hides targets tag option for specific attributes
	public bool GetTagVisibility (List<SerializableArg> options, int componentIndex)
	{
		// A missing option comes back as -1, which matches none of the listed attributes, so the
		// tag field stays hidden.
		AttributeType attribute = (AttributeType)GetIntValue(options, "Attribute", componentIndex);					
		return attribute == AttributeType.Shield ||
			   attribute == AttributeType.Reflection ||
			   attribute == AttributeType.AvoidAndReflect ||
			   attribute == AttributeType.BuffDodgeChance ||
			   attribute == AttributeType.BuffSuppressPowersWithTag;
	}
			
	public override bool Execute(List<SerializableArg> options, BasePower power, ref float attributeValue, int componentIndex)
	{	
		// Failsafe in case no -valid- target by this point
		if (power.Targets().targets.Count == 0)
			return false;
			
		mType = (AttributeType)GetIntValue(options, "Attribute", componentIndex);
		mTag = GetStringValue(options, "Power Tag", componentIndex);
		// GetBoolValue throws when component 0 has no "CantMiss" option, which aborts Execute
		// before any effect is built.
		mCantMiss = GetBoolValue(options, "CantMiss", 0);
		
		// Add any additional targets, note some attributes assume use of multi-target!
		power.AddTargetsInRange();
		
		// Attributes with no case here, including Invalid, add no effects.
		switch(mType)
		{
		// No miss or dodge check here: every target receives the effect.
		case AttributeType.AvoidAndReflect:
		{
			// Check for a duplicate effect
			{
				for(int t = 0; t < power.Targets().targets.Count; t++)
				{
					// The check looks for EffectAvoidAndReflect and removes EffectAvoidAndReflect,
					// so the two types are matched the same way here.
					if (!power.Prototype().stackable &&
						CardUtils.HasEffect(power.Targets().targets[t]._target, typeof(EffectAvoidAndReflect), AttributeType.Invalid))
					{
						// Matching uses AttributeType.Invalid, so any EffectAvoidAndReflect on the
						// target counts and is removed, whatever its attribute.
						CardUtils.ForceRemoveEffect(power.Targets().targets[t]._target, typeof(EffectAvoidAndReflect), AttributeType.Invalid);
					}
					
					EffectAvoidAndReflect effect = new EffectAvoidAndReflect(power, power.Targets().targets[t]._target, 1);
					effect.SetAttribute(mType);
					effect.mTag = mTag;
					effect.SetSource(power.GetPowerSource(), power.GetPowerSourceTag());
					effect.SetMultiplier(power.GetPowerSourceMultiplier(power.Targets().targets[t]._target));
					effect.SetAddition(power.GetPowerSourceAddition(power.Targets().targets[t]._target));			
					effect.SetDuration(power.Duration);
					power.Effects().Add(effect);
				}					
			}				
			break;
		}		
		// All these attributes share EffectBuffAttribute; the duplicate check includes mType, so
		// buffs of different attributes coexist on one target while a non-stackable buff of the
		// same attribute replaces the old one.
		case AttributeType.Attack:
		case AttributeType.BuffAttackChangeRatio:
		case AttributeType.BuffHitChance:
		case AttributeType.BuffHitChanceChangeRatio:
		case AttributeType.BuffPowerCharge:
		case AttributeType.BuffSuppressPower:
		case AttributeType.BuffSuppressPowersWithTag:
		case AttributeType.BuffDodgeChance:
		case AttributeType.BuffSuppressCharacter:
		{									
			for(int t = 0; t < power.Targets().targets.Count; t++)
			{
				GameObject target = power.Targets().targets[t]._target;

				// Perform miss/dodge check
				bool didMissOrDodge = PerformMissDodgeCheck(power, target);

				// Check to ensure the power is valid and did not pass miss or dodge
				if (!didMissOrDodge)
				{
					// Check for a duplicate effect
					if ( !power.Prototype().stackable && CardUtils.HasEffect(target, typeof(EffectBuffAttribute), mType))
					{
						CardUtils.ForceRemoveEffect(target, typeof(EffectBuffAttribute), mType);
					}
					EffectBuffAttribute effect = new EffectBuffAttribute(power, target, 1);
					effect.SetAttribute(mType);
					effect.SetSourceTag(power.GetPowerSourceTag());
					effect.mTag = mTag;
					
					// Attack and the final else take the same values from the power source; only
					// the suppress attributes differ.
					if(mType == AttributeType.Attack) {
						effect.mBuffAmountAddition = power.GetPowerSourceAddition(target);
						effect.mBuffAmountMultiply = power.GetPowerSourceMultiplier(target);
						effect.mBuffSource = power.GetPowerSource();
					}
					else if(mType == AttributeType.BuffSuppressPowersWithTag || 
						    mType == AttributeType.BuffSuppressPower ||
						    mType == AttributeType.BuffSuppressCharacter) {
						//Suppress doubles the charge increase, as well as sets the value to 0
						effect.mBuffAmountAddition = -2.0f;
						effect.mBuffAmountMultiply = 0.0f;
						// Suppress effects ignore the power's configured source and always use
						// TargetAffectedAttribute with the fixed values above.
						effect.mBuffSource = PowerSourceType.TargetAffectedAttribute;
					}
					else { 
						effect.mBuffAmountAddition = power.GetPowerSourceAddition(target);
						effect.mBuffAmountMultiply = power.GetPowerSourceMultiplier(target);
						effect.mBuffSource = power.GetPowerSource();
					}
					effect.SetDuration(power.Duration);
					power.Effects().Add(effect);
				}
			}
			break;
		}
		// Same pattern as AvoidAndReflect: no miss or dodge check, and any existing
		// EffectReflectDamage is removed for non-stackable powers.
		case AttributeType.Reflection:
		{
			// Check for a duplicate effect
			{
				for(int t = 0; t < power.Targets().targets.Count; t++)
				{
					if (!power.Prototype().stackable &&
						CardUtils.HasEffect(power.Targets().targets[t]._target, typeof(EffectReflectDamage), AttributeType.Invalid))
					{
						CardUtils.ForceRemoveEffect(power.Targets().targets[t]._target, typeof(EffectReflectDamage), AttributeType.Invalid);
					}
					
					EffectReflectDamage effect = new EffectReflectDamage(power, power.Targets().targets[t]._target, 1);
					effect.SetAttribute(mType);
					effect.mTag = mTag;
					effect.SetSource(power.GetPowerSource(), power.GetPowerSourceTag());
					effect.SetMultiplier(power.GetPowerSourceMultiplier(power.Targets().targets[t]._target));
					effect.SetAddition(power.GetPowerSourceAddition(power.Targets().targets[t]._target));			
					effect.SetDuration(power.Duration);
					power.Effects().Add(effect);
				}					
			}				
			break;
		}
		// Like Reflection, but the shield effect also carries the power's success rate.
		case AttributeType.Shield:
		{
			// Check for a duplicate effect
			{
				for(int t = 0; t < power.Targets().targets.Count; t++)
				{
					if (!power.Prototype().stackable &&
						CardUtils.HasEffect(power.Targets().targets[t]._target, typeof(EffectReduceDamage), AttributeType.Invalid))
					{
						CardUtils.ForceRemoveEffect(power.Targets().targets[t]._target, typeof(EffectReduceDamage), AttributeType.Invalid);
					}
					
					EffectReduceDamage effect = new EffectReduceDamage(power, power.Targets().targets[t]._target, 1);
					effect.mTag = mTag;
					effect.SetAttribute(mType);
					effect.SetSource(power.GetPowerSource(), power.GetPowerSourceTag());
					effect.SetMultiplier(power.GetPowerSourceMultiplier(power.Targets().targets[t]._target));
					effect.SetAddition(power.GetPowerSourceAddition(power.Targets().targets[t]._target));
					effect.SetDuration(power.Duration);
					effect.SetSuccessRate(power.GetSuccessRate());
					power.Effects().Add(effect);
				}									
			}
			break;
		}
		// No duplicate removal, so repeated damage effects on a target accumulate.
		case AttributeType.Health:
		{
			for(int t = 0; t < power.Targets().targets.Count; t++)
			{
				GameObject target = power.Targets().targets[t]._target;

				// Perform miss/dodge check
				bool didMissOrDodge = PerformMissDodgeCheck(power, target);
				
				// Check to ensure the power is valid and did not pass miss or dodge
				if (!didMissOrDodge)
				{				
					// Create the effect
					EffectApplyDamage effect = new EffectApplyDamage(power, target, 1);
					effect.SetAttribute(mType);
					effect.SetSource(power.GetPowerSource(), power.GetPowerSourceTag());
					effect.SetMultiplier(power.GetPowerSourceMultiplier(target));
					effect.SetAddition(power.GetPowerSourceAddition(target));
					effect.SetSuccessRate(power.GetSuccessRate());
					effect.SetDuration(power.Duration);
					power.Effects().Add(effect);
				}
			}
			break;
		}
		// No miss or dodge check and no duplicate removal; each target gets a forced-target
		// effect.
		case AttributeType.OwnerAggro:
		{		
			for(int t = 0; t < power.Targets().targets.Count; t++)
			{
				EffectForceTarget effect = new EffectForceTarget(power, power.Targets().targets[t]._target, 1);
				// Make AI aggro secondary priority to the original aggro order so retargeting follows the cast order
				effect.SetSecPriority((int)(Time.time*1000));
				effect.SetAttribute(mType);
				effect.SetDuration(power.Duration);
				// The value is the sum of multiplier and addition, e.g. multiplier 2 and addition
				// 3 give 5.
				effect.SetValue(power.GetPowerSourceMultiplier(power.Targets().targets[t]._target) +
							    power.GetPowerSourceAddition(power.Targets().targets[t]._target));
				effect.SetSuccessRate(power.GetSuccessRate());
				// Points each forced-target effect at the power's owner.
				effect.mAffectedTarget = power.Owner();
				effect.flyText = GameManager.TextManager.GetText("BATTLE_AGGRO", true);
			
				power.Effects().Add(effect);
			}
			break;
		}
		default:
			break;
		}	
		return false;
	}
	
	/// <summary>
	/// Returns true when the target was missed or dodged, after adding the matching miss or dodge
	/// effect; callers then skip the real effect.
	/// </summary>
	bool PerformMissDodgeCheck(BasePower power, GameObject target)
	{
		bool didMissOrDodge = false;

            // ResolveChanceFor("hit") returns true when the hit lands, so a false result means a
            // miss.
            if ((!mCantMiss) && (!ResolveChanceFor("hit", power, target, out didMissOrDodge)))
            {
                EffectMissAttack effectMiss = new EffectMissAttack(power, target, 1);
                effectMiss.SetAttribute(mType);
                // Here didMissOrDodge holds the cached flag: if this target's hit roll was already
                // made by an earlier component, the miss text is left empty so it is not shown
                // twice.
                effectMiss.flyText = didMissOrDodge ? string.Empty : GameManager.TextManager.GetText("BATTLE_MISS", true);
                power.Effects().Add(effectMiss);

                return true;
            }
            else if (ResolveChanceFor("dodge", power, target, out didMissOrDodge))
            {
                // Reached only when the hit landed or CantMiss is set; a dodge roll that comes out
                // true means the target evaded.
                EffectDodgeAttack effectDodge = new EffectDodgeAttack(power, target, 1);
                effectDodge.SetAttribute(mType);
                effectDodge.flyText = GameManager.TextManager.GetText("BATTLE_DODGE", true);
                power.Effects().Add(effectDodge);

                return true;
            }

            return false;
	}

    /// <summary>
    /// Per-target roll results for one chance name, stored on the power so all its components see
    /// the same outcome.
    /// </summary>
    private class ChanceData : BasePower.ComponentSharedData
    {
        public Dictionary<GameObject, bool> chanceMap = new Dictionary<GameObject, bool>();
    }

    /// <summary>
    /// Returns true when the named chance succeeds: for "hit" the attack lands, for "dodge" the
    /// target evades. alreadyResolved reports whether the result came from the cache.
    /// </summary>
    bool ResolveChanceFor(string chanceName, BasePower power, GameObject target, out bool alreadyResolved)
    {
        alreadyResolved = false;

        BasePower.ComponentSharedData compSharedData = power.GetSharedCompData(chanceName);
        // Fails if the data stored under this name is of some other ComponentSharedData type.
        Assert.Test((compSharedData == null) || ((compSharedData as ChanceData) != null), "Assert Failed");
        // With no stored data a fresh table is made; it is attached to the power further down.
        ChanceData chanceData = (compSharedData == null) ? new ChanceData() : compSharedData as ChanceData;

        // A cached result is returned unchanged, so one target is never rolled twice for the same
        // chance within a power.
        if (chanceData.chanceMap.ContainsKey(target))
        {
            alreadyResolved = true;
            return chanceData.chanceMap[target];
        }
        
        //Resolve the chance
        bool chanceBlocked = false;
        if (chanceName == "hit")
        {
            // Owner hit chance times success rate, e.g. 0.8 × 0.5 = 0.4; the hit lands when
            // Random.value, in [0, 1], falls below 0.4.
            float hitChance = CardUtils.HitChance(power.Owner())*power.GetSuccessRate();
            chanceBlocked = (hitChance > Random.value);
        }
        else if (chanceName == "dodge")
        {
            // Dodge chance depends on the target and on the power's tags.
            float dodgeChance = CardUtils.DodgeChance(target, power.GetPowerTags());
            chanceBlocked = (dodgeChance > Random.value);
        }

        //Store the table for future chance calls
        chanceData.chanceMap[target] = chanceBlocked;
        // Stored each time so a freshly created table gets attached; any chance name other than
        // "hit" or "dodge" caches false.
        power.AddSharedCompData(chanceName, chanceData);

        return chanceBlocked;
    }
}
