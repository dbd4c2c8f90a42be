/*
 * Hands out items of a fixed set one at a time without repeats until the set is used up, then
 * starts over. NextItem removes the item at the index a subclass chooses from the working list,
 * and refills that list from the full cache when it is empty. Drawn in order, items A, B and C
 * come out as A, B, C, then A again.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public abstract class IObjectListContainer<T>
{
	protected List<T> _objects = new List<T>();
	protected List<T> _objectCache = new List<T>();

	public T NextItem()
	{
		if (_objects.Count == 0)
			Reset();
		
		if (_objects.Count == 0)
			throw new System.ApplicationException("[IObjectListContainer] No values to retrieve");
		
		int index = NextIndex();
		T returnVal = _objects[index];
		_objects.RemoveAt(index);
		
		return returnVal;
	}
	
	public void AddItem(T objectToAdd)
	{
		_objects.Add(objectToAdd);
		_objectCache.Add(objectToAdd);
	}
	
	public List<T> RemainingItems()
	{
		return _objects;
	}
	
	public List<T> AllItems()
	{
		return _objectCache;
	}
	
	public void Reset()
	{
		_objects = new List<T>(_objectCache);
	}
	
	public void Constrain(int maxItems)
	{
		if(maxItems < _objects.Count)
		{
			_objects.RemoveRange(maxItems, _objects.Count - maxItems);
			_objectCache.RemoveRange(maxItems, _objectCache.Count - maxItems);
		}
	}
	
	#region abstract
	protected abstract int NextIndex();
	#endregion
}
