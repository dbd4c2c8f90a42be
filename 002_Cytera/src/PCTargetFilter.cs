/*
 * Manages a power's filter tags in the same way PCTag manages power tags, using a static
 * mFilterTags list, "Filter Tag N" defs kept one above the tag count, and a Execute loop that
 * stops at the first missing option. Execute also reads "AI Override" and passes it to
 * SetAIOverride, so a missing option arrives as -1 cast to TargetingAI.
 */
using UnityEngine;
using System.Collections.Generic;

public class PCTargetFilter:PowerComponent
{
    public const string SPECIAL_TAG_WOUNDED = "Wounded";
    public const string SPECIAL_TAG_NOT_WHEN_ALONE = "NotWhenAlone";
    /// <summary>
    /// PCSelectTarget strips this prefix before checking the owner for the remaining tag.
    /// </summary>
    public const string SPECIAL_CHAR_MINUS = "-";
    private TargetingAI mAIOverride;
    private static List<ParamDef> _paramDefs = new List<ParamDef>();
	
    /// <summary>
    /// Shared by all instances.
    /// </summary>
    public static List<string> mFilterTags = new List<string>();
    public bool SetFilterTag(string name, string tag)
	{
        // "Filter Tag 3" parses to 3.
        int tagNum = int.Parse(name.Split(' ')[2]);
        while (mFilterTags.Count <= tagNum)
        {
            mFilterTags.Add(string.Empty);
        }

        while ((_paramDefs.Count - 1) < mFilterTags.Count)
        {
            _paramDefs.Add(new ParamDef("Filter Tag " + (_paramDefs.Count-1), typeof(string), string.Empty));
        }

        mFilterTags[tagNum] = tag;

        // if the last one is not empty, add another tag
        if (mFilterTags[mFilterTags.Count - 1] != string.Empty)
            return true;

        return false;
	}
	
	public void AddFilterTag()
	{
		mFilterTags.Add(string.Empty);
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
			string arg = GetStringValue(options, "Filter Tag " + tagNum++, componentIndex);
            if (arg == null)
                break;
            if (arg != string.Empty)
            {
                power.AddFilterTag(arg);
            }
        }
		mAIOverride = (TargetingAI)GetIntValue(options, "AI Override", componentIndex);
		power.SetAIOverride(mAIOverride);
        return false;
	}
}
