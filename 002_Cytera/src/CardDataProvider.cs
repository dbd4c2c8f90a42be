/*
 * Keeps a list of the player's cards, sorted once by PopulateAndSort, and serves them by index to
 * a scroller view. Count and GetItem read only the list as it was at the last PopulateAndSort
 * call.
 */
using System;
using System.Collections.Generic;

public class CardDataProvider : ScrollerDataProvider {

	private readonly List<PlayerCardInstance> crew = new List<PlayerCardInstance>();

	public override int Count {
		get { return crew.Count; }
	}

	public void PopulateAndSort() {
		crew.Clear();
		crew.AddRange(GameManager.Player.GetPlayerCards());
		
		// Main-squad cards take a key from this running counter plus the card name, in list order
		// (0, 1, 2…). All other cards use GetSortString. Keys are built once into objMap, so the
		// sort comparer only does lookups; a card listed twice would make Dictionary.Add throw.
		int abitraryIndex = 0;
		Dictionary<PlayerCardInstance, string> objMap = new Dictionary<PlayerCardInstance, string>();
		for (int count = 0; count < crew.Count; ++count)
		{
			PlayerCardInstance card = crew[count];
			string name;
			if (GameManager.Player.SquadManager().GetMainSquad().ContainsCard(card)) {
				name = CrewSceneManager.Instance.GetAbitrarySortString(abitraryIndex++, card.GetName());
			}
			else {
				name = CrewSceneManager.Instance.GetSortString(card);
			}
			objMap.Add(card, name);
		}
		// CompareOrdinal compares character codes, not culture rules.
		crew.Sort((x, y) => string.CompareOrdinal(objMap[x], objMap[y]));
	}

	public override object GetItem(int index, Type t) {
		return t == typeof (PlayerCardInstance) && index >= 0 && index < crew.Count ? crew[index] : null;
	}

	public override int IndexOf(object obj) {
		PlayerCardInstance card = obj as PlayerCardInstance;
		return card == null ? -1 : crew.IndexOf(card);
	}
}
