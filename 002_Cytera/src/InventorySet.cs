/*
 * Models stackable inventory. An InventorySet is a count of one prototype, and SetContainer keeps
 * one set per prototype id, merging added sets into the stored one and subtracting removed ones. A
 * set's Add and Remove only accept another set of the same runtime type and prototype. The
 * container caches an expanded, sorted list of single-unit sets for display and drops that cache
 * on every add or remove.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cytera.Core;
using UnityEngine;

public abstract class InventorySet
{
	protected string _setType;
	protected int _quantity;

	public InventorySet(int quantity)
	{
		if (quantity < 0)
		{
			throw new ApplicationException("[InventorySet] Invalid quantity");
		}

		_quantity = quantity;
		// This is the runtime type name, so SetUniqueKey keeps sets of different subclasses apart
		// even when their prototype ids match.
		_setType = GetType ().ToString();
	}

	public string SetUniqueKey()
	{
		return _setType + GetPrototypeId();
	}

	public string SetType()
	{
		return _setType;
	}

	public int GetQuantity()
	{
		return _quantity;
	}

	public abstract string GetPrototypeId();

	public void Add(InventorySet otherSet)
	{
		CheckSetCombination(otherSet);
		_quantity += otherSet.GetQuantity();
	}

	public void Remove(InventorySet otherSet)
	{
		CheckSetCombination(otherSet);

		if (otherSet.GetQuantity() > _quantity)
		{
			throw new ApplicationException("[InventorySet] Invalid part removal - removing too many");
		}
		_quantity -= otherSet.GetQuantity();
	}

	public abstract string GetSortKey();

	public abstract InventorySet GetSingle();

	protected void CheckSetCombination(InventorySet otherSet)
	{
		if (otherSet.SetUniqueKey() != this.SetUniqueKey())
		{
			throw new ApplicationException("[InventorySet] Invalid set combination");
		}
	}
}

public class SetContainer<T> where T : InventorySet
{
	public OnCompleteDelegate OnAdd;
	public OnCompleteDelegate OnRemove;

	private readonly Dictionary<string,T> _setDict;
	// This used for the user interface since we often need to render everything
	// as single items spread across several rows
	private List<T> _cachedSingles = null;

	public SetContainer()
	{
		_setDict = new Dictionary<string, T> ();
		// Assigning new handlers to OnAdd or OnRemove replaces ClearCache, and GetAllAsSingles
		// would then keep returning the old list.
		OnAdd = ClearCache;
		OnRemove = ClearCache;
	}

	public void Add(T setToAdd)
	{
		if (!_setDict.ContainsKey(setToAdd.GetPrototypeId()))
		{
			// The caller's object itself is stored, so later Adds for this prototype change its
			// quantity.
			_setDict.Add (setToAdd.GetPrototypeId(), setToAdd);
		}
		else
		{
			_setDict [setToAdd.GetPrototypeId()].Add(setToAdd);
		}

		OnAdd();
	}

	public void Remove(T setToRemove)
	{
		if (!_setDict.ContainsKey(setToRemove.GetPrototypeId()))
		{
			GameLog.LogError("[SetContainer] Invalid set removal: " + setToRemove.GetPrototypeId());
		}
		else
		{
			// A set emptied to zero stays in the dictionary, so Get still returns it and GetAll
			// lists it.
			_setDict[setToRemove.GetPrototypeId()].Remove(setToRemove);
		}

		OnRemove();
	}

	public T Get(string setId)
	{
		return _setDict.ContainsKey(setId) ? _setDict[setId] : null;
	}

	public List<T> GetAll()
	{
		return _setDict.Values.ToList();
	}

	/// <summary>
	/// Returns the true quantity of items (you could use it as the count of the list if the list was full)
	/// </summary>
	public List<T> GetAllAsSingles()
	{
		if (_cachedSingles == null)
		{
			_cachedSingles = new List<T>();

			var iter = _setDict.GetEnumerator();
			while (iter.MoveNext())
			{
				var set = iter.Current.Value;
				for (int i = 0, imax = set.GetQuantity(); i < imax; i++)
				{
					_cachedSingles.Add(set.GetSingle() as T);
				}
			}

			// Sorts ordinally on each subclass's GetSortKey. The returned list is the cached one,
			// so all callers share it until the next add or remove.
			_cachedSingles.Sort((x, y) => String.CompareOrdinal(x.GetSortKey(), y.GetSortKey()));
		}

		return _cachedSingles;
	}

	public int GetCurrentCount()
	{
		int total = 0;
		var iter = _setDict.GetEnumerator();
		while (iter.MoveNext())
		{
			total+=iter.Current.Value.GetQuantity();
		}
		return total;
	}

	private void ClearCache()
	{
		_cachedSingles = null;
	}
}
