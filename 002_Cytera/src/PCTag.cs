/*
 * Manages a power's list of tags. SetTag and AddPowerTag edit the static mPowerTags list, which
 * every instance shares, and grow the static param defs with "Power Tag N" entries. Execute reads
 * "Power Tag 0", "Power Tag 1" and so on until an option is missing, adding each non-empty one to
 * the power. GetPassive and GetCantMiss turn the exception GetBoolValue throws for a missing
 * option into an assert failure and a false result.
 */
using UnityEngine;
using System.Collections.Generic;

public class PCTag:PowerComponent
{
    private static List<ParamDef> _paramDefs = new List<ParamDef>();
    public static List<string> mPowerTags = new List<string>();

	public bool GetPassive (List<SerializableArg> options, BasePower power, int componentIndex)
	{
		try
		{
			return GetBoolValue(options, "Passive", componentIndex);
		}
		catch(System.Exception e)
		{
			Assert.Test(false, "Power "+power.name+" should be probably re-saved. It's PCTag's bool value is not serialized: "+e.Message);
		}
		return false;
	}
	
	public bool GetCantMiss (List<SerializableArg> options, BasePower power, int componentIndex)
	{
		try
		{
			return GetBoolValue(options, "CantMiss", componentIndex);
		}
		catch(System.Exception e)
		{
			Assert.Test(false, "Power "+power.name+" should be probably re-saved. It's PCTag's bool value is not serialized: "+e.Message);
		}
		return false;
	}
	
	public bool SetTag(string name, string tag)
	{
        // The third space-separated word is the index, e.g. "Power Tag 2" gives 2, and the list is
        // padded with empty strings up to it.
        int tagNum = int.Parse(name.Split(' ')[2]);
        while (mPowerTags.Count <= tagNum)
        {
            mPowerTags.Add(string.Empty);
        }

        // Keeps the def count two above the tag count, e.g. with 3 defs and 2 tags it adds "Power
        // Tag 1" and stops at 4.
        while ((_paramDefs.Count - 2) < mPowerTags.Count)
        {
            _paramDefs.Add(new ParamDef("Power Tag " + (_paramDefs.Count - 2), typeof(string), string.Empty));
        }

        mPowerTags[tagNum] = tag;

        // if the last one is not empty, add another tag
        if (mPowerTags[mPowerTags.Count - 1] != string.Empty)
            return true;

        return false;        
	}
	
	public void AddPowerTag()
	{
		mPowerTags.Add(string.Empty);
	}
	
	public override List<ParamDef> GetParamDefs()
	{
		return _paramDefs;
	}
		
	public override bool Execute(List<SerializableArg> options, BasePower power, ref float attributeValue, int componentIndex)
	{
        int tagNum = 0;
        while (true)
        {
            // GetStringValue returns null for a missing option, which ends the loop; empty strings
            // are skipped but do not stop it.
            string arg = GetStringValue(options, "Power Tag " + tagNum++, componentIndex);
            if (arg == null)
                break;
            if (arg != string.Empty)
            {
                power.AddPowerTag(arg);
            }
        }
        return false;
	}
}
