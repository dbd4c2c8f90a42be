/*
 * Reads a target class, a multiplier and an addition from the options and adds both to the power's
 * source values through AddPowerSourceMultiplier and AddPowerSourceAddition, each scoped to that
 * class; returns false.
 */
using UnityEngine;
using System.Collections.Generic;

public class PCModifyValue:PowerComponent
{
	public float Addition = 0.0f;
	public float Multiplier = 1.0f;
			
	private static List<ParamDef> _paramDefs; 
	static PCModifyValue()
    {
        _paramDefs = new List<ParamDef>();
		AddParamDefaults(_paramDefs);
		_paramDefs.Add(new ParamDef("Target Class", typeof(EnemyClass), 0));
		// Both the multiplier and the addition default to 0.
		_paramDefs.Add(new ParamDef("Power Multiplier", typeof(float), 0));
		_paramDefs.Add(new ParamDef("Power Addition", typeof(float), 0));
    }
	
	public override List<ParamDef> GetParamDefs()
	{
		return _paramDefs;
	}
				
	public override bool Execute(List<SerializableArg> options, BasePower power, ref float attributeValue, int componentIndex)
	{
		// A missing option yields -1, which is cast to EnemyClass unchanged.
		EnemyClass target_class = (EnemyClass)GetIntValue(options, "Target Class", componentIndex);
		float mult = GetFloatValue(options, "Power Multiplier", componentIndex);
		float add = GetFloatValue(options, "Power Addition", componentIndex);
				
		power.AddPowerSourceMultiplier(mult, target_class);
		power.AddPowerSourceAddition(add, target_class);
				
		return false;
	}
}
