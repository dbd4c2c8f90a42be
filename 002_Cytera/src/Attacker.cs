/*
 * Keeps a card's combat modifiers on top of its base card instance: attack, hit and dodge chance,
 * power recharge, and suppression counters for the character, its powers, and powers with given
 * tags. Modify and Multiply change these by attribute type and return the new stored value.
 * GetAttributeValue reads them back, and the query methods combine them with base stats from
 * CardUtils. Suppression values start at 1 and act as counters, so something stays enabled while
 * its counter is above 0.
 */
using System.Collections.Generic;
using Cytera.Core;
using Cytera.ExportedCode;
using UnityEngine;

public class Attacker : MonoBehaviour
{
	private float AttackModifier = 0;
	private float AttackMultiplier = 1.0f;
	/// <summary>
	/// Scales later Attack changes made through Modify and Multiply; changes already applied keep
	/// the ratio that was current when they were made.
	/// </summary>
	private float AttackChangeRatio = 1.0f;
	private float HitChanceModifier = 0;
	private float HitChanceMultiplier = 0;
	private float DodgeChanceModifier = 0;
	/// <summary>
	/// Per-tag dodge changes. When either tagged table has any entry, DodgeChance ignores the
	/// untagged values.
	/// </summary>
	private Dictionary<string, float> DodgeChanceTaggedModifier = new Dictionary<string, float>();
	private float DodgeChanceMultiplier = 0;
	private Dictionary<string, float> DodgeChanceTaggedMultiplier = new Dictionary<string, float>();
	private float PowerRecharge = 1.0f;
	/// <summary>
	/// Plays the same role as AttackChangeRatio for hit chance changes.
	/// </summary>
	private float HitChanceChangeRatio = 1.0f;

	/// <summary>
	/// Suppression counter. Each suppression adds a negative amount and each removal adds a
	/// positive one, so two -1 suppressions followed by one +1 leave 0 and the power stays
	/// suppressed.
	/// </summary>
	private float PowerEnabled = 1.0f;
	private Dictionary<string, float> PowerWithTagEnabled = new Dictionary<string, float>();
	private float CharacterEnabled = 1.0f;

	public float GetRechargeRate()
	{
		return PowerRecharge;
	}


	public float DodgeChance(List<string> powerTags)
	{
		float multiplier = 0;
		float modifier = 0;
		float baseValue = 0;

		// Example: with a tagged modifier only for Fire, a power tagged Ice gets 0 dodge, because
		// without a tag match neither the untagged values nor the base chance are used. Only the
		// first matching tag in each table counts.
		if (DodgeChanceTaggedMultiplier.Count > 0 || DodgeChanceTaggedModifier.Count > 0)
		{
			bool found = false;
			foreach (string powerTag in powerTags)
			{
				if (DodgeChanceTaggedMultiplier.ContainsKey(powerTag))
				{
					multiplier = DodgeChanceTaggedMultiplier[powerTag];
					found = true;
					break;
				}
			}

			foreach (string powerTag in powerTags)
			{
				if (DodgeChanceTaggedModifier.ContainsKey(powerTag))
				{
					modifier = DodgeChanceTaggedModifier[powerTag];
					found = true;
					break;
				}
			}

			if (found)
			{
				baseValue = CardUtils.GetCardInstance(gameObject).DodgeChance;
			}
		}
		else
		{
			multiplier = DodgeChanceMultiplier;
			modifier = DodgeChanceModifier;
			baseValue = CardUtils.GetCardInstance(gameObject).DodgeChance;
		}

		// The multiplier is added, not multiplied. The sum is floored at 0 and has no upper cap.
		return Mathf.Max(0f, baseValue + multiplier + modifier);
	}

	public float HitChance()
	{
		float missChance = CardUtils.GetCardInstance(gameObject).MissChance;
		// Example: MissChance 0.25 and a modifier of 0.1 give 0.85. The result is not capped at 1.
		return Mathf.Max(0f, 1f - missChance + HitChanceMultiplier + HitChanceModifier);
	}

	public int NumberOfAttacks()
	{
		return CardUtils.GetCardInstance(gameObject).Attacks;
	}

	public int CurrentAttack()
	{
		// Example: Attack 10, multiplier 1.5 and modifier -3 give 12; any fraction is truncated by
		// the cast.
		return (int) Mathf.Max(0f, CardUtils.GetCardInstance(gameObject).Attack*AttackMultiplier + AttackModifier);
	}

	public bool GetCharacterEnabled()
	{
		return CharacterEnabled > 0 ? true : false;
	}

	public bool IsPowerEnabledWithTags(BasePower power)
	{
		if (power == null || !GetCharacterEnabled())
		{
			return false;
		}

		List<string> powerTags = power.GetPowerTags();
		// A power without a tag list is enabled as long as the character is.
		if (powerTags == null)
		{
			return true;
		}

		// Tags with no entry are ignored; any listed tag whose counter is at or below 0 disables
		// the power.
		for(int iPowerTag = 0;iPowerTag < powerTags.Count;iPowerTag++)
		{
			if (!PowerWithTagEnabled.ContainsKey(powerTags[iPowerTag]))
			{
				continue;
			}
			if (PowerWithTagEnabled[powerTags[iPowerTag]] <= 0)
			{
				return false;
			}
		}

		return true;
	}

	public bool IsPowerEnabled(BasePower power)
	{
		if(!IsPowerEnabledWithTags(power))
		{
			return false;
		}

		return PowerEnabled > 0;
	}

	public float GetAttributeValue(PowerComponent.AttributeType type, string tag)
	{
		switch (type)
		{
			case PowerComponent.AttributeType.Attack:
				return CardUtils.CurrentAttack(gameObject);
			case PowerComponent.AttributeType.BuffAttackChangeRatio:
				return AttackChangeRatio;
			case PowerComponent.AttributeType.BuffDodgeChance:
				return CardUtils.DodgeChance(gameObject, new List<string> { tag });
			case PowerComponent.AttributeType.BuffHitChance:
				return CardUtils.HitChance(gameObject);
			case PowerComponent.AttributeType.BuffHitChanceChangeRatio:
				return HitChanceChangeRatio;
			case PowerComponent.AttributeType.BuffPowerCharge:
				return GetRechargeRate();
			case PowerComponent.AttributeType.BuffSuppressPower:
				return PowerEnabled;
			case PowerComponent.AttributeType.BuffSuppressPowersWithTag:
				// A tag that was never modified reads as 1, the enabled default.
				if (!PowerWithTagEnabled.ContainsKey(tag))
				{
					return 1f;
				}
				return PowerWithTagEnabled[tag];
			case PowerComponent.AttributeType.BuffSuppressCharacter:
				return CharacterEnabled;
			case PowerComponent.AttributeType.Health:
				return CardUtils.CurrentHP(gameObject);
			default:
				return 1f;
		}
	}

	public float Modify(float amount, PowerComponent.AttributeType type, string tag)
	{
		float retVal = 0;
		
		switch (type)
		{
			case PowerComponent.AttributeType.BuffSuppressCharacter:
				CharacterEnabled += amount;
				retVal = CharacterEnabled;
				// The portrait shows the suppressed state whenever the counter reaches 0 or below.
				PortraitCardHandler portraitCardHandler = CardUtils.GetPortraitCardHandler(gameObject);
				if (portraitCardHandler != null)
				{
					portraitCardHandler.SuppressCharacter(CharacterEnabled <= 0);
				}
				break;
			case PowerComponent.AttributeType.BuffSuppressPower:
				PowerEnabled += amount;
				retVal = PowerEnabled;
				PortraitCardHandler handler = CardUtils.GetPortraitCardHandler(gameObject);
				if (handler != null)
				{
					handler.SuppressPower(PowerEnabled <= 0);
				}
				break;
			case PowerComponent.AttributeType.BuffSuppressPowersWithTag:
				Assert.Test(tag != null, "Attacker::Modify: Tag should not be null when modifying BuffSuppressPowerWithTag attribute");
				if (tag == null)
				{
					break;
				}
				if (!PowerWithTagEnabled.ContainsKey(tag))
				{
					// Entries start at 1, so the first -1 suppression brings the tag to 0.
					PowerWithTagEnabled[tag] = 1f;
				}
				PowerWithTagEnabled[tag] += amount;
				retVal = PowerWithTagEnabled[tag];
				PortraitCardHandler portraitHandler = CardUtils.GetPortraitCardHandler(gameObject);
				if (portraitHandler != null)
				{
					portraitHandler.SuppressPower(PowerWithTagEnabled[tag] <= 0);
				}
				break;
			case PowerComponent.AttributeType.BuffPowerCharge:
				PowerRecharge += amount;
				retVal = PowerRecharge;
				break;
			case PowerComponent.AttributeType.BuffHitChanceChangeRatio:
				HitChanceChangeRatio += amount;
				retVal = HitChanceChangeRatio;
				break;
			case PowerComponent.AttributeType.BuffAttackChangeRatio:
				AttackChangeRatio += amount;
				retVal = AttackChangeRatio;
				break;
			case PowerComponent.AttributeType.Attack:
				// Example: with AttackChangeRatio at 1.5, a Modify of 4 adds 6 to AttackModifier.
				AttackModifier += (amount * AttackChangeRatio);
				retVal = AttackModifier;
				break;
			case PowerComponent.AttributeType.BuffHitChance:
				HitChanceModifier += (amount * HitChanceChangeRatio);
				retVal = HitChanceModifier;
				break;
			case PowerComponent.AttributeType.BuffDodgeChance:
				// Dodge amounts arrive offset by 1: 1.25 adds 0.25 and -1.25 adds -0.25.
				float fRealAmount = amount > 0 ? amount - 1f : amount + 1f;
				// A null or empty tag changes the untagged modifier; any other tag gets its own
				// entry, starting at 0.
				if (tag == null || tag == string.Empty)
				{
					DodgeChanceModifier += fRealAmount;
					retVal = DodgeChanceModifier;
				}
				else
				{
					if (!DodgeChanceTaggedModifier.ContainsKey(tag))
					{
						DodgeChanceTaggedModifier[tag] = 0f;
					}
					DodgeChanceTaggedModifier[tag] += fRealAmount;
					retVal = DodgeChanceTaggedModifier[tag];
				}
				break;
		}

		return retVal;
	}

	public float Multiply(float amount, PowerComponent.AttributeType type, string tag)
	{
		float retVal = 0;

		switch (type)
		{
			// Apart from the tag suppression counters, which are multiplied from a start of 1,
			// every case here adds amount to the stored value, scaled by the change ratio for
			// Attack and BuffHitChance.
			case PowerComponent.AttributeType.BuffSuppressPower:
				PowerEnabled += amount;
				retVal = PowerEnabled;
				break;
			case PowerComponent.AttributeType.BuffSuppressPowersWithTag:
				if (!PowerWithTagEnabled.ContainsKey(tag))
				{
					PowerWithTagEnabled[tag] = 1f;
				}
				PowerWithTagEnabled[tag] *= amount;
				retVal = PowerWithTagEnabled[tag];
				break;
			case PowerComponent.AttributeType.BuffHitChanceChangeRatio:
				HitChanceChangeRatio += amount;
				retVal = HitChanceChangeRatio;
				break;
			case PowerComponent.AttributeType.BuffAttackChangeRatio:
				AttackChangeRatio += amount;
				retVal = AttackChangeRatio;
				break;
			case PowerComponent.AttributeType.BuffPowerCharge:
				PowerRecharge += amount;
				retVal = PowerRecharge;
				break;
			case PowerComponent.AttributeType.Attack:
				AttackMultiplier += (amount * AttackChangeRatio);
				retVal = AttackMultiplier;
				break;
			case PowerComponent.AttributeType.BuffHitChance:
				HitChanceMultiplier += (amount * HitChanceChangeRatio);
				retVal = HitChanceMultiplier;
				break;
			case PowerComponent.AttributeType.BuffDodgeChance:
				if(tag == null || tag == string.Empty)
				{
					DodgeChanceMultiplier += amount;
					retVal = DodgeChanceMultiplier;
				}
				else
				{
					if (!DodgeChanceTaggedMultiplier.ContainsKey(tag))
					{
						DodgeChanceTaggedMultiplier[tag] = 0f;
					}
					DodgeChanceTaggedMultiplier[tag] += amount;
					retVal = DodgeChanceTaggedMultiplier[tag];
				}
				break;
		}
		
		return retVal;
	}
}
