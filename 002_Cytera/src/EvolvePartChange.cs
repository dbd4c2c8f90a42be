/*
 * Swaps one unit of a part for one unit of its evolved part. The constructor builds fresh
 * single-unit sets rather than keeping the caller's set. Execute writes both prototype ids to
 * JSON, then removes the old set from the inventory's Parts container and adds the new one.
 */
using UnityEngine;
using System.Collections.Generic;
using Cytera.MobileNetwork;

public class EvolvePartChange : IPlayerChange
{
	private PartsSet _oldPart;
	private PartsSet _newPart;

	public EvolvePartChange(PartsSet parts) : base()
	{
        if (parts.EvolutionResult == null)
        {
            throw new System.ApplicationException("[EvolvePartChange] Missing or invalid part to evolve");
        }

        // don't hurt your original part set :)
        _oldPart = new PartsSet(parts.GetSourcePrototypeId(), 1);
        // The evolved prototype is resolved from the fresh copy, which was built from the source
        // prototype id.
        _newPart = new PartsSet(_oldPart.EvolutionResult, 1);
    }

	protected override void DoExecute()
	{
        SetContainer<PartsSet> partManager= GameManager.Player.InventoryManager().Parts();
		// Both sets have quantity 1, so a single unit is exchanged no matter how many the caller's
		// set held.
		partManager.Remove(_oldPart);
		partManager.Add(_newPart);
	}
	
	protected override string JsonKey() 
	{
		return "evolvePart";
	}
	
	protected override void DoGenerateJson() 
	{
		dataNode["evolveFrom"] = _oldPart.GetPrototypeId();
		dataNode["evolveTo"] = _newPart.GetPrototypeId();
	}
}
