/*
 * Reads the "Hit Chance" option, default 0.3, and stores it as the power's success rate through
 * SetSuccessRate; Execute returns false.
 */
using UnityEngine;
using System.Collections.Generic;

public class PCHitChance:PowerComponent
{
	private static List<ParamDef> _paramDefs; 
	
	static PCHitChance()
    {
        _paramDefs = new List<ParamDef>();
		AddParamDefaults(_paramDefs);
		_paramDefs.Add(new ParamDef("Hit Chance", typeof(float), 0.3f));
    }
	
	public override List<ParamDef> GetParamDefs()
	{
		return _paramDefs;
	}
	
	public override bool Execute(List<SerializableArg> options, BasePower power, ref float attributeValue, int componentIndex)
	{
		power.SetSuccessRate(GetFloatValue(options, "Hit Chance", componentIndex));		
		return false;
	}
}
