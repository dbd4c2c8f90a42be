/*
 * Reads the "Effect Delay" option, default 0.3, passes it to the power through SetEffectDelay, and
 * returns false.
 */
using UnityEngine;
using System.Collections.Generic;

public class PCEffectDelay:PowerComponent
{
	private float mDelay;
		
	private static List<ParamDef> _paramDefs; 
	static PCEffectDelay()
    {
        _paramDefs = new List<ParamDef>();
		AddParamDefaults(_paramDefs);
		_paramDefs.Add(new ParamDef("Effect Delay", typeof(float), 0.3f));
    }
	
	public override List<ParamDef> GetParamDefs()
	{
		return _paramDefs;
	}
	
	public override bool Execute(List<SerializableArg> options, BasePower power, ref float attributeValue, int componentIndex)
	{
		power.SetEffectDelay(GetFloatValue(options, "Effect Delay", componentIndex));		
		return false;
	}
}
