/*
 * Base class for power components: each subclass publishes ParamDefs and implements Execute
 * against one shared SerializableArg list. Every option key is prefixed with the component index
 * in brackets, so several components of one power keep their options apart. The getters differ on
 * a missing option: strings give null, ints give -1, bools throw, and the float, TargetType and
 * AttributeType getters use the lookup result directly. CollapseStringArgs compacts numbered
 * string options by dropping blank ones and renumbering the rest.
 */
using UnityEngine;
using System.Collections.Generic;

//Base class for a power "component", which for the most part is a part of a power
//	that performs a single function, ala 'component based'
public abstract class PowerComponent:MonoBehaviour
{
	/// <summary>
	/// Stored as ints in the options, so a member's position is its saved value, and 0 means
	/// Health.
	/// </summary>
	public enum AttributeType
	{
		Health,
		OwnerAggro,
		Shield,
        Reflection,
		Attack,
		BuffAttackChangeRatio,
		BuffHitChance,
		BuffHitChanceChangeRatio,
		BuffPowerCharge,
        BuffSuppressPower,
        BuffSuppressPowersWithTag,
        BuffDodgeChance,
		BuffSuppressCharacter,
        AvoidAndReflect,
		/// <summary>
		/// Passed to HasEffect and ForceRemoveEffect when matching should go by effect class alone.
		/// </summary>
		Invalid
	}
		
	public enum TargetType
	{
		Owner,
		AttackerSide,
		DefenderSide,
		BothSides,
        AttackerSideButOwner,
		Invalid
	}
	
	public enum PowerTag
	{
		NoTag,
		Melee,
		Ranged,
		Force,
		NoDroid,
		Stun
	}
			
    public enum PowerSourceType
    {
        OwnerPowerValue,
        OwnerHitChanceValue,
        TargetPowerValue,
        TargetAffectedAttribute,
        One,
        TaggedAllyCount,
        None
    }
	
	//Intended moreso for non-full party members
	public enum EnemyClass
	{
		All,
		TagOnly,
		AllButTag
	}
	
	protected System.Guid guid;

	public abstract List<ParamDef> GetParamDefs();
	public abstract bool Execute(List<SerializableArg> options, BasePower power, ref float attributeValue, int ComponentIndex);
	
	/// <summary>
	/// Any value without a case, such as an out-of-range int cast, returns "Invalid".
	/// </summary>
	public static string GetAttributeName(AttributeType type)
	{
		switch (type)
		{
		case AttributeType.Health:
			return "Health";
		case AttributeType.OwnerAggro:
			return "OwnerAggro";
		case AttributeType.Shield:
			return "Shield";
        case AttributeType.Reflection:
    	    return "Reflection";
        case AttributeType.Attack:
			return "Attack";
		case AttributeType.BuffAttackChangeRatio:
			return "BuffAttackChangeRatio";
		case AttributeType.BuffHitChance:
			return "BuffHitChance";
		case AttributeType.BuffHitChanceChangeRatio:
			return "BuffHitChanceChangeRatio";
		case AttributeType.BuffPowerCharge:
			return "BuffPowerCharge";
		case AttributeType.BuffSuppressPower:
			return "BuffSuppressPower";
        case AttributeType.BuffSuppressPowersWithTag:
			return "BuffSuppressPowersWithTag";
        case AttributeType.BuffSuppressCharacter:
		    return "BuffSuppressCharacter";
        case AttributeType.BuffDodgeChance:
			return "BuffDodgeChance";
		case AttributeType.Invalid:
			return "Invalid";
		default:
			break;
		}
		
		return "Invalid";
	}
		
	protected TargetType GetTargetTypeValue(List<SerializableArg> options, string key, int componentIndex)
	{
		// Keys look like "(3)Attribute" for component 3.
		return (TargetType)SerializableArgListUtils.Get(options, "("+componentIndex+")"+key).intValue;
	}
		
	protected string GetStringValue(List<SerializableArg> options, string key, int componentIndex)
	{
        SerializableArg arg = SerializableArgListUtils.Get(options, "(" + componentIndex + ")" + key);
        return arg != null ? arg.stringValue : null;
	}

    protected int GetIntValue(List<SerializableArg> options, string key, int componentIndex)
    {
        SerializableArg arg = SerializableArgListUtils.Get(options, "(" + componentIndex + ")" + key);
        return arg != null ? arg.intValue : -1;
	}

    protected float GetFloatValue(List<SerializableArg> options, string key, int componentIndex)
    {
        return SerializableArgListUtils.Get(options, "(" + componentIndex + ")" + key).floatValue;
    }

    protected bool GetBoolValue(List<SerializableArg> options, string key, int componentIndex)
    {
        // The plain Exception is what PCTag's GetPassive and GetCantMiss catch.
        if (SerializableArgListUtils.Get(options, "(" + componentIndex + ")" + key) == null)
            throw new System.Exception();
        return SerializableArgListUtils.Get(options, "(" + componentIndex + ")" + key).boolValue;
	}
	
	protected AttributeType GetAttributeTypeValue(List<SerializableArg> options, string key, int componentIndex)
	{
		return (AttributeType)SerializableArgListUtils.Get(options, "("+componentIndex+")"+key).intValue;
	}
		
	/// <summary>
	/// Adds nothing; every subclass calls it before adding its own defs.
	/// </summary>
	protected static void AddParamDefaults(List<ParamDef> paramDefs)
	{
	}
	
	/// <summary>
	/// The default returns false and leaves the options unchanged.
	/// </summary>
	public virtual bool InitializeInEditor(List<SerializableArg> powerArgs, int componentIndex)
	{
		return false;
	}
	
	/// <summary>
	/// Example: "(2)Filter Tag 0"="A", "(2)Filter Tag 1"="" and "(2)Filter Tag 2"="B" are removed,
	/// then A is re-added as "(2)Filter Tag 0" and B as "(2)Filter Tag 1" at the end of the list;
	/// returns true.
	/// </summary>
	protected bool CollapseStringArgs(List<SerializableArg> powerArgs, string key, int componentIndex, int threshold = 1)
	{
        string keyStart = "(" + componentIndex + ")" + key;
        // Gather all matching filter args in the list
        List<SerializableArg> prefixMatchArgs = powerArgs.FindAll(obj => obj.key.StartsWith(keyStart));

        // Lists at or below the threshold are left untouched, so the default of 1 keeps a single
        // blank entry.
        if (prefixMatchArgs.Count <= threshold)
        {
			return false; // no change needed
        }

        //Gather empty args
        List<SerializableArg> emptyTags = prefixMatchArgs.FindAll(obj => string.IsNullOrEmpty(obj.stringValue.Trim()));

        if (emptyTags.Count == 0)
        {
			return false; // no change needed.
        }

        // Remove all old matching Filter args in the list
        powerArgs.RemoveAll(obj => prefixMatchArgs.Contains(obj));

        // Re-add all matching parts but in proper order and skip the empty strings
        int i = 0;
        foreach (SerializableArg arg in prefixMatchArgs)
        {
            if (!string.IsNullOrEmpty(arg.stringValue.Trim()))
            {
                arg.key = string.Format("{0} {1}", keyStart, i++);
                powerArgs.Add(arg);
            }
        }

		return true; // power arg list collapsed.
	}
}
