/*
 * Reads the integer Duration parameter, defaulting to 0, into the power's Duration. Execute
 * returns false, so it never pauses a PowerContainer queue.
 */
using UnityEngine;
using System.Collections.Generic;
using Cytera.Core;

public class PCDuration : PowerComponent
{
	static List<ParamDef> _paramDefs;
	
	static PCDuration()
	{
		_paramDefs = new List<ParamDef>();
		PowerComponent.AddParamDefaults(_paramDefs);
		
		_paramDefs.Add(new ParamDef("Duration", typeof(int), 0));
	}

	public override List<ParamDef> GetParamDefs()
	{
		return _paramDefs;
	}
	
	public override bool Execute(List<SerializableArg> options, BasePower power, ref float attributeValue, int componentIndex)
	{
		power.Duration = GetIntValue(options, "Duration", componentIndex);
		
		return false;
	}
}
