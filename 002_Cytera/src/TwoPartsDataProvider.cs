/*
 * Serves all inventory parts to a scroller two per row, pairing list entries 2n and 2n+1. Every
 * part is marked seen when the provider is enabled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TwoPartsDataProvider : ScrollerDataProvider {

	public struct TwoParts {
		public PartsSet a;
		public PartsSet b;
	}

	private readonly List<PartsSet> parts = new List<PartsSet>();

	public override int Count {
		// Rounds up, so 5 parts give 3 rows.
		get { return (parts.Count + 1) >> 1; }
	}

	public void OnEnable() {
		parts.Clear();
		parts.AddRange(GameManager.Player.InventoryManager().Parts().GetAllAsSingles());
		foreach (PartsSet part in parts) {
			GameManager.Player.InventoryManager().UpdateSeen(part);
		}
	}

	public override object GetItem(int index, Type t) {
		TwoParts twoParts = new TwoParts();
		if (t == typeof (TwoParts) && index >= 0 && index < Count) {
			// Row 2 covers parts 4 and 5. With 5 parts, part 5 does not exist and b is null.
			int partsIndex = index << 1;
			twoParts.a = parts[partsIndex];
			twoParts.b = parts.Count > partsIndex + 1 ? parts[partsIndex + 1] : null;
		}
		// Out-of-range rows or a wrong type still return a struct, with both fields null.
		return twoParts;
	}

	public override int IndexOf(object obj) {
		PartsSet part = obj as PartsSet;
		// Maps a part to its row. A part that is not found gives -1, and -1 >> 1 is still -1.
		return part == null ? -1 : parts.IndexOf(part) >> 1;
	}
}
