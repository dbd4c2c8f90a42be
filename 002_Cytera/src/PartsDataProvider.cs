/*
 * Serves every part in the inventory, expanded to single entries, to a scroller by index.
 */
using System;
using System.Collections.Generic;

public class PartsDataProvider : ScrollerDataProvider {

	private readonly List<PartsSet> parts = new List<PartsSet>();

	public override int Count {
		get { return parts.Count; }
	}

	/// <summary>
	/// Rebuilds the list on each enable. Unlike the other providers, it does not call
	/// FireDataChanged.
	/// </summary>
	public void OnEnable() {
		parts.Clear();
		parts.AddRange(GameManager.Player.InventoryManager().Parts().GetAllAsSingles());
	}

	public override object GetItem(int index, Type t) {
		return t == typeof (PartsSet) && index >= 0 && index < parts.Count ? parts[index] : null;
	}

	public override int IndexOf(object obj) {
		PartsSet part = obj as PartsSet;
		return part == null ? -1 : parts.IndexOf(part);
	}
}
