/*
 * Keeps a working list and a full cache of strings. NextItem removes and returns the entry at the
 * subclass's NextIndex, refills the working list from the cache once it is empty, and throws only
 * when the cache is empty too.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public abstract class IStringListContainer
{
	protected List<string> _strings = new List<string>();
	protected List<string> _stringCache = new List<string>();
	
	public string NextItem()
	{
		if (_strings.Count == 0)
			Reset();
		
		if (_strings.Count == 0)
			throw new System.ApplicationException("[OrderedStringListContainer] No values to retrieve");
		
		int index = NextIndex();
		string returnVal = _strings[index];
		_strings.RemoveAt(index);
		
		return returnVal;
	}
	
	public void AddItem(string stringToAdd)
	{
		_strings.Add(stringToAdd);
		_stringCache.Add(stringToAdd);
	}
	
	public List<string> RemainingItems()
	{
		return _strings;
	}
	
	public List<string> AllItems()
	{
		return _stringCache;
	}
	
	public void Reset()
	{
		_strings = new List<string>(_stringCache);
	}
	
	/// <summary>
	/// Cuts both the working list and the cache to their first maxItems entries, so later Resets
	/// refill only those.
	/// </summary>
	public void Constrain(int maxItems)
	{
		if(maxItems < _strings.Count)
		{
			_strings.RemoveRange(maxItems, _strings.Count - maxItems);
			_stringCache.RemoveRange(maxItems, _stringCache.Count - maxItems);
		}
	}
	
	#region abstract
	protected abstract int NextIndex();
	#endregion
}
