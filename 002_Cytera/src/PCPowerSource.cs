/*
 * Sets which value a power draws its strength from by passing the chosen PowerSourceType and an
 * optional power tag to SetPowerSource. GetTagVisibility tells the editor when the tag field
 * matters.
 */
using UnityEngine;
using System.Collections.Generic;

public class PCPowerSource:PowerComponent
{
    private bool mSourceTag;
		
	private static List<ParamDef> _paramDefs; 
	static PCPowerSource()
    {
        _paramDefs = new List<ParamDef>();
		AddParamDefaults(_paramDefs);
		_paramDefs.Add(new ParamDef("Source Value", typeof(PowerSourceType), 0));
		_paramDefs.Add(new ParamDef("Power Tag", typeof(string), string.Empty));
    }
	
	public override List<ParamDef> GetParamDefs()
	{
		return _paramDefs;
	}
	
	//Hides targets tag option for specific sources
	public bool GetTagVisibility (List<SerializableArg> options, int componentIndex)
	{
		// Only TaggedAllyCount uses the tag; a missing option gives -1, so the field stays hidden.
		PowerSourceType source = (PowerSourceType)GetIntValue(options, "Source Value", componentIndex);					
		return source == PowerSourceType.TaggedAllyCount;
	}
			
	public override bool Execute(List<SerializableArg> options, BasePower power, ref float attributeValue, int componentIndex)
	{
		// The tag is passed even for sources that do not use it.
		power.SetPowerSource((PowerSourceType)GetIntValue(options, "Source Value", componentIndex), GetStringValue(options, "Power Tag", componentIndex));
		return false;
	}
}
