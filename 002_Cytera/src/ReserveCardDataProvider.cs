/*
 * Holds the player's reserve cards sorted by sort string, padded up to the inventory's soft card
 * limit for display.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ReserveCardDataProvider : ScrollerDataProvider {

	private readonly List<BaseCardInstance> reserves = new List<BaseCardInstance>();
	private int softLimit;

	public override int Count {
		// For example, 3 reserves with a soft limit of 10 gives 10 cells. Indexes 3 to 9 return
		// null and show as empty placeholders.
		get { return Mathf.Max(reserves.Count, softLimit); }
	}

	public void PopulateAndSort() {
		softLimit = GameManager.Player.InventoryManager().SoftCardLimit;
		reserves.Clear();
		reserves.AddRange(GameManager.Player.GetReserves());
		
		// Sort keys are computed once per card, so the comparer only does lookups. A duplicate
		// card would make Add throw.
		Dictionary<BaseCardInstance, string> objMap = new Dictionary<BaseCardInstance, string>();
		for (int count = 0; count < reserves.Count; ++count)
		{
			BaseCardInstance card = reserves[count];
			string name = CrewSceneManager.Instance.GetSortString(card);
			objMap.Add(card, name);
		}
		reserves.Sort((x, y) => string.CompareOrdinal(objMap[x], objMap[y]));
		// Listeners are told only after the list is sorted.
		FireDataChanged();
	}

	public override object GetItem(int index, Type t) {
		return t == typeof (BaseCardInstance) && index >= 0 && index < reserves.Count ? reserves[index] : null;
	}

	public override int IndexOf(object obj) {
		BaseCardInstance card = obj as BaseCardInstance;
		return card == null ? -1 : reserves.IndexOf(card);
	}
}
