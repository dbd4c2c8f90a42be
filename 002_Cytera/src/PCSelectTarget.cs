/*
 * Chooses a power's targets. Execute loads the flags and count through SetValues, sets the range
 * and clears rangeTargets, then calls SelectTargets. SelectTargets rebuilds Targets and
 * ValidTargets from the attacker, defender, owner, tagged and filtered flags. Execute then either
 * reports the power unavailable, takes every valid target when there are no more than needed, asks
 * the player through a TargetRequiredEvent, or picks at random. Returning true means an event was
 * queued; mLastIndex persists between calls to tell a repeated pass from a new one.
 */
using UnityEngine;
using System.Collections.Generic;

public class PCSelectTarget:PowerComponent
{
    private bool mAttacker = false;
    private bool mDefender = false;
    private bool mOwner = false;
    private bool mTagged = false;
    private bool mFiltered = false;
    /// <summary>
    /// Used only by the owner branch of SelectTargets.
    /// </summary>
    private bool validTarget = false;
    private int mCount = 0;
    /// <summary>
    /// Starts high so the first Execute counts as passedBefore for any index up to 99999.
    /// </summary>
    private int mLastIndex = 99999;
	
	private static List<ParamDef> _paramDefs; 
	static PCSelectTarget()
    {
        _paramDefs = new List<ParamDef>();
		AddParamDefaults(_paramDefs);
		_paramDefs.Add(new ParamDef("Target Attacker", typeof(bool), false));
		_paramDefs.Add(new ParamDef("Target Defender", typeof(bool), false));
		_paramDefs.Add(new ParamDef("Target Owner", typeof(bool), false));
        _paramDefs.Add(new ParamDef("Target Tagged", typeof(bool), false));
		_paramDefs.Add(new ParamDef("Target Filtered", typeof(bool), false));
        _paramDefs.Add(new ParamDef("Target Count", typeof(int), 1));
		_paramDefs.Add(new ParamDef("Power Range", typeof(int), 0));
    }
	
	public override List<ParamDef> GetParamDefs()
	{
		return _paramDefs;
	}
	
	/// <summary>
	/// Relies on fields set by SetValues, so SetValues must run first.
	/// </summary>
	public void SelectTargets(BasePower power, bool forceFilter = false)
	{
		power.ValidTargets().Clear();

        // Special 'target tagged side only' case: If the list was loaded with a target side incorrectly, fix it
        // (i.e. someone saved a suppress power targetting a character type with tagged target = true ,attacker, defender, both all of false)
        if (!mAttacker && !mDefender && mTagged)
        {
            // loop through the list and remove ones which don't match the tag...
		    for(int t = 0; t < power.Targets().targets.Count; t++)
		    {
			    // Keeps only targets carrying any of the power's tags; t is decremented after a
			    // removal so the element that shifts into slot t is also checked.
			    if (!CardUtils.HasAnyTag(power.Targets().targets[t]._target, power.GetPowerTags()))
			    {
				    //Remove it
				    power.Targets().targets.RemoveAt( t);
				    t--;
			    }
		    }
        }
        else
            power.Targets().targets.Clear();

    	//Don't need to select any targets...
        if (mCount == 0)
		    return;
        
        if (mAttacker && mDefender)
        {
            //Don't need to go any further, it probably was set from the original acquire mechanic as all targets are in the correct spot
        }
        else if (mDefender)
        {
            GameObject suggested = power.SuggestedTarget();
            // The suggested target is used only for single-target powers, and only if it has a
            // power tag when mTagged is set.
            if (suggested != null && mCount == 1)
            {
                if (!mTagged || CardUtils.HasAnyTag(suggested, power.GetPowerTags()))
                {
                    power.Targets().Add(suggested, true);
                }
                // The defender requirement still runs after the suggested target is added, with
                // filtering forced on by either flag.
                power.RequireAnyDefender(mCount, mTagged, (mFiltered || forceFilter));
            }
            else
                power.RequireAnyDefender(mCount, mTagged, (mFiltered || forceFilter));
        }
        else if (mAttacker)
        {
            // Unlike the defender call, this one also passes mOwner.
            power.RequireAnyAttacker(mCount, mTagged, (mFiltered || forceFilter), mOwner);
        }
        else if (mOwner)
        {   
            // The owner is a target only if filtering is off or any one filter tag matches.
            validTarget = false;
            if (mFiltered)
            {
                foreach (string tag in power.GetFilterTags())
                {
                    // The "Wounded" filter matches only when the owner is wounded.
                    if (tag.CompareTo("Wounded") == 0 && CardUtils.IsWounded(power.Owner()))
                    {
                        validTarget = true;
                    }
                    else if(tag.StartsWith(PCTargetFilter.SPECIAL_CHAR_MINUS))
                    {
                        // The "-" prefix is stripped and the owner is then checked for the
                        // remaining tag, e.g. "-Stun" is checked as "Stun".
                        string tempTag = tag.Substring(1,tag.Length-1);
                        if (CardUtils.HasTag(power.Owner(), tempTag))
                        {
                            validTarget = true;
                        }
                    }
                    else if (CardUtils.HasTag(power.Owner(), tag))
                    {
                        validTarget = true;
                    }
                }
            }
            else
            {
                validTarget = true;
            }

            if (validTarget)
            {
                // The owner goes into both lists so the count checks in Execute see it.
                power.Targets().Add(power.Owner(), true);
                power.ValidTargets().Add(power.Owner());
            }
        }
    }

    /// <summary>
    /// GetBoolValue throws if any of the flag options is missing for this component.
    /// </summary>
    public void SetValues(List<SerializableArg> options, int componentIndex)
    {
        mCount = GetIntValue(options, "Target Count", componentIndex);
        mAttacker = GetBoolValue(options, "Target Attacker", componentIndex);
        mDefender = GetBoolValue(options, "Target Defender", componentIndex);
        mOwner = GetBoolValue(options, "Target Owner", componentIndex);
        mTagged = GetBoolValue(options, "Target Tagged", componentIndex);
        mFiltered = GetBoolValue(options, "Target Filtered", componentIndex);
    }
    		
	public override bool Execute(List<SerializableArg> options, BasePower power, ref float attributeValue, int componentIndex)
	{		
        // Sometimes this gets called twice for some strange reason
        bool passedBefore = (componentIndex <= mLastIndex);
        // passedBefore is false only when componentIndex is larger than on the previous call, e.g.
        // previous 2 and now 3; the first call and any repeat of the same index give true.
        mLastIndex = componentIndex;
        SetValues(options, componentIndex);
		power.SetRange(GetIntValue(options, "Power Range", componentIndex));
		// Cleared on every run so range targets from an earlier run do not carry over.
		power.rangeTargets.Clear();
        SelectTargets(power);

        if (passedBefore && power.ValidTargets().Count == 0 && power.Targets().targets.Count == 0)
        {
            // Only on a passedBefore run with both lists empty does the power report itself
            // unavailable and stop.
            BattleHelper.BattleEventManager.QueueEvent(new PowerUnavailableEvent(power));
            return true;
        }

        // No more valid targets than required: target all of them
        if ((power.ValidTargets().Count <= mCount) && (mCount > 1) || (power.ValidTargets().Count == 1 && mCount == 1))
        {
            // Less count than the valid targets
            mCount = power.ValidTargets().Count;
            // mCount is overwritten with the valid count, e.g. needing 3 with 2 valid sets it to 2
            // and takes both; one valid target with mCount 1 also takes it. The new value stays in
            // the field until SetValues runs again.
            power.Targets().targets.Clear();
            for (int loop = 0; loop < power.ValidTargets().Count; ++loop)
            {
                power.Targets().Add(power.ValidTargets()[loop], true);
            }
        }

		if (power.Targets().targets.Count < mCount && power.ValidTargets().Count > 0)
		{
            // On a passedBefore run the player picks; otherwise targets are picked at random.
            if (passedBefore)
            {
                // Player Selection Allowed
                BattleHelper.BattleEventManager.AddListener<TargetSelectedEvent>(power.HandleTargetSelected);
                BattleHelper.BattleEventManager.AddListener<TargetAcquiredEvent>(power.HandleTargetAcquired);

                ArmyType ourArmy = CardUtils.GetArmyType(power.Owner());
                // The player is offered the PC side when an NPC owner targets defenders or a PC
                // owner targets attackers; otherwise the NPC side.
                ArmyType suggestArmy = (ourArmy == ArmyType.NPC && mDefender || ourArmy == ArmyType.PC && mAttacker) ?
                                        ArmyType.PC : ArmyType.NPC;

                // The listeners above receive the player's choice; true is returned while it is
                // pending.
                BattleHelper.BattleEventManager.QueueEvent(new TargetRequiredEvent(power, suggestArmy, mCount, power.ValidTargets()));
                return true;
            }
            else
            {
                // Each target gets one random key up front, so the sort below stays consistent.
                Dictionary<GameObject, int> shuffleKeys = new Dictionary<GameObject, int>();
                foreach (GameObject target in power.ValidTargets())
                    shuffleKeys[target] = GameConstants.RANDOM.Next(0, int.MaxValue);
                power.ValidTargets().Sort(delegate(GameObject x, GameObject y) {
                    // Each target gets one random key up front, so the comparison stays
                    // consistent and the resulting order is shuffled.
                    return shuffleKeys[x].CompareTo(shuffleKeys[y]);
                });

			    // Takes at most mCount targets and at most one fewer than the valid count, e.g. 4
			    // valid with mCount 3 takes 3, and 2 valid with mCount 3 takes 1.
			    for(int i = 0; i < mCount && i < power.ValidTargets().Count - 1; ++i)
			    {
				    power.Targets().Add(power.ValidTargets()[i], false);
			    }
            }
		}		
		
		return false;
	}
}
