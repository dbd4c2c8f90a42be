/*
 * Serves a list of test card prototypes to a scroller. Awake fills the list with thirteen
 * hard-coded name and portrait pairs and shuffles it. Count, GetItem and IndexOf read from the
 * list. Sort and Randomize reorder it and then call FireDataChanged.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
public class TestPortraitDataProvider : ScrollerDataProvider {

	/// <summary>
	/// Public so other code can read it directly, as TestScrollerFunctions does; Randomize replaces
	/// this instance with a new list.
	/// </summary>
	public List<CardPrototype> prototypes = new List<CardPrototype>();

	public override int Count
	{
		get
		{
			return prototypes.Count;
		}
	}


	public void Awake()
	{
		CardPrototype prototype = new CardPrototype();
		prototype.cardNameKey = "Han Solo 1";
		prototype.portraitImg = "Card_HanSolo_Tier01";
		prototypes.Add(prototype);

		prototype = new CardPrototype();
		prototype.cardNameKey = "Han Solo 2";
		prototype.portraitImg = "Card_HanSolo_Tier02";
		prototypes.Add(prototype);

		prototype = new CardPrototype();
		prototype.cardNameKey = "Han Solo 3";
		prototype.portraitImg = "Card_HanSolo_Tier03";
		prototypes.Add(prototype);

		prototype = new CardPrototype();
		prototype.cardNameKey = "Han Solo 4";
		prototype.portraitImg = "Card_HanSolo_Tier04";
		prototypes.Add(prototype);

		prototype = new CardPrototype();
		prototype.cardNameKey = "Han Solo 5";
		prototype.portraitImg = "Card_HanSolo_Tier05";
		prototypes.Add(prototype);


		prototype = new CardPrototype();
		prototype.cardNameKey = "Leia Organa 2";
		prototype.portraitImg = "Card_LeiaOrgana_tier02";
		prototypes.Add(prototype);

		prototype = new CardPrototype();
		prototype.cardNameKey = "Leia Organa 3";
		prototype.portraitImg = "Card_LeiaOrgana_tier03";
		prototypes.Add(prototype);

		prototype = new CardPrototype();
		prototype.cardNameKey = "Leia Organa 4";
		prototype.portraitImg = "Card_LeiaOrgana_Tier04";
		prototypes.Add(prototype);
		
		prototype = new CardPrototype();
		prototype.cardNameKey = "Leia Organa 5";
		prototype.portraitImg = "Card_LeiaOrgana_tier05";
		prototypes.Add(prototype);



		prototype = new CardPrototype();
		prototype.cardNameKey = "Luke Skywalker 2";
		prototype.portraitImg = "Card_LukeSkywalker_Tier02";
		prototypes.Add(prototype);

		prototype = new CardPrototype();
		prototype.cardNameKey = "Luke Skywalker 3";
		prototype.portraitImg = "Card_LukeSkywalker_Tier03";
		prototypes.Add(prototype);

		prototype = new CardPrototype();
		prototype.cardNameKey = "Luke Skywalker 4";
		prototype.portraitImg = "Card_LukeSkywalker_Tier04";
		prototypes.Add(prototype);

		prototype = new CardPrototype();
		prototype.cardNameKey = "Luke Skywalker 5";
		prototype.portraitImg = "Card_LukeSkywalker_Tier05";
		prototypes.Add(prototype);


		// Shuffles right after filling, so the starting order differs between runs.
		Randomize();
	}

	public override System.Object GetItem( int index, Type t )
	{
		// Returns null rather than throwing when the type is anything other than exactly
		// CardPrototype, even a subclass, or when the index is out of range.
		if (t != typeof(CardPrototype) || index < 0 || index >= prototypes.Count)
		{
			return null;
		}

		return prototypes[index];
	}

	public override int IndexOf( System.Object obj )
	{
		CardPrototype prototype = obj as CardPrototype;
		// Objects that are not CardPrototype give -1, the same result as an item that is not in
		// the list.
		return prototype == null ? -1 : prototypes.IndexOf(prototype);
	}

	public void Sort()
	{
		prototypes.Sort(
			(CardPrototype x, CardPrototype y) => {
				// Ordinal comparison sorts by raw character codes, so uppercase letters come
				// before lowercase and the current culture has no effect.
				return String.CompareOrdinal(x.cardNameKey, y.cardNameKey);
			} );
		FireDataChanged();
	}

	public void Randomize()
	{
		System.Random rand = new System.Random();
		// Each item gets one random key and OrderBy sorts by those keys, which builds a new
		// shuffled list; items with equal keys keep their previous relative order.
		prototypes = prototypes.OrderBy(
			(CardPrototype c) => {
				return rand.Next();
			}).ToList<CardPrototype>();
		FireDataChanged();
	}
}
