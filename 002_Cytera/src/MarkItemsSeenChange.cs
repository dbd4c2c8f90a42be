/*
 * Records a list of seen item identifiers as a player change. Executing it changes no local state;
 * it only produces a "markSeen" JSON entry that carries the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class MarkItemsSeenChange : IPlayerChange
{
	private List<string> _seenItems;

	public MarkItemsSeenChange(List<string> seenItems)
	{
		// The caller's list is kept by reference, so later edits to it show up in SeenItems and in
		// the JSON.
		_seenItems = seenItems;
	}

    protected override void DoExecute() 
	{
		// no-op
	}
	
	protected override string JsonKey() 
	{
		return "markSeen";
	}
	
	protected override void DoGenerateJson() 
	{
		dataNode["items"] = _seenItems;
	}

    public List<string> SeenItems()
    {
        return _seenItems;
    }
}
