/*
 * Serves the player's PVP history opponents to a scroller, padded to a minimum cell count. The
 * list reloads on every enable and tells listeners it changed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PVPOpponentDataProvider : ScrollerDataProvider {

	public int minCards = 5;

	private readonly List<PVPHistoryOpponent> opponents = new List<PVPHistoryOpponent>();

	public override int Count {
		// For example, 2 opponents with minCards 5 gives Count 5; GetItem returns null for indexes
		// 2 to 4.
		get { return opponents.Count > minCards ? opponents.Count : minCards; }
	}

	public void OnEnable() {
		ReloadData();
	}

	/// <summary>
	/// FireDataChanged runs after the refill, so listeners see the new list.
	/// </summary>
	public void ReloadData() {
		opponents.Clear();
		opponents.AddRange(GameManager.Player.PVPManager().GetHistory());
		FireDataChanged();
	}

	public override object GetItem(int index, Type t) {
		return t == typeof (PVPHistoryOpponent) && index >= 0 && index < opponents.Count ? opponents[index] : null;
	}

	public override int IndexOf(object obj) {
		PVPHistoryOpponent opponent = obj as PVPHistoryOpponent;
		return opponent == null ? -1 : opponents.IndexOf(opponent);
	}
}
