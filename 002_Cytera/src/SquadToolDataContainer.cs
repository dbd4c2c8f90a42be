/*
 * Serializable squad tool settings: battleEL, shootFirst, and five slots per side, with squad ids,
 * levels and ELs held in same-sized arrays indexed by slot.
 */
using System;
using UnityEngine;

[Serializable]
public class SquadToolDataContainer {

	const string PREFS_KEY = "SquadToolDataContainer.savedValues";

	[SerializeField] public int battleEL = 1;
	[SerializeField] public bool shootFirst = true;
	[SerializeField] public string[] playerSquadIds = new string[ 5 ];
	[SerializeField] public string[] enemySquadIds = new string[ 5 ];
	[SerializeField] public int[] playerSquadLevels = new int[ 5 ];
	[SerializeField] public int[] enemySquadLevels = new int[ 5 ];
	[SerializeField] public int[] playerSquadELs = new int[ 5 ];
	[SerializeField] public int[] enemySquadELs = new int[ 5 ];

	public SquadToolDataContainer() {}

	public void Store() {
	}

	public void Restore() {
	}
}
