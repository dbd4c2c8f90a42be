/*
 * Gathers comparators, each pairing one consumable with the single trainable given at
 * construction, and keeps their combined XP current. Every add or remove reruns CalculateXP. It
 * sums each comparator's XP and tag-matching XP, groups consumables by combo tag into aggregators,
 * and turns the aggregators' summed bonus modifiers into combo XP on top of the comparator total.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using UScreen = Cytera.LaunchPadFramework.Screen;

/*==============================================================================
    CardTrainingComparatorCollection
==============================================================================*/
public class CardTrainingComparatorCollection
{
	public CardTrainingComparatorCollection(ITrainable trainable)
	{
		_trainable = trainable;
	}	

	/*===========================================================================*/
    public ITrainable Trainable														{ get { return _trainable; }}
	private ITrainable _trainable;
	
	/*===========================================================================*/
    public List<CardTrainingComparator> Comparators									{ get { return _comparators; }}
	private List<CardTrainingComparator> _comparators = new List<CardTrainingComparator>();
	
	/*===========================================================================*/
    public int TotalXP																{ get { return _comparatorXP + _comboXP; }}
	public int TotalXPBeforeAffinity												{ get { return _comparatorXP + _comboXP - _comparatorAffinityXP; }}
	public int ComparatorXP															{ get { return _comparatorXP; }}
	public int ComparatorAffinityXP													{ get { return _comparatorAffinityXP; }}
	public int BonusXP																{ get { return _comboXP; }}
	/// <summary>
	/// Cost grows with both trainable level and comparator count, e.g. level 4 with 3 comparators
	/// costs 25 * 4 * 3 = 300.
	/// </summary>
	public int TotalCost															{ get { return 25 * _trainable.GetLevel() * _comparators.Count; }}

	private int _comparatorXP;
	private int _comparatorAffinityXP;
	private int _comboXP;
	private float _comboModifier;
	
	private Dictionary<string, CardTrainingComboAggregator> _bonuses = new Dictionary<string, CardTrainingComboAggregator>();
	
	/*===========================================================================*/	
	public List<PlayerCardInstance> GetConsumedCards()
	{
		List<PlayerCardInstance> consumedCards = new List<PlayerCardInstance>();
		
		foreach(CardTrainingComparator comparator in _comparators)
		{
			// Only consumables that are player cards are returned; other consumable kinds are
			// skipped.
			if(comparator.Consumable is PlayerCardInstance)
			{
				consumedCards.Add(comparator.Consumable as PlayerCardInstance);
			}
		}
		
		return consumedCards;
	}

	/*===========================================================================*/
	public void AddComparator(CardTrainingComparator comparator)
	{
		// Every comparator must target this collection's trainable, compared by reference.
		if(comparator.Trainable != _trainable)
		{
			throw new ApplicationException("[CardTraining] Invalid trainable in comparator");
		}

		// Duplicates are ignored, so XP is never counted twice for one comparator.
		if(_comparators.Contains(comparator))
		{
			return;
		}
		
		_comparators.Add(comparator);
		CalculateXP();
	}

	/*===========================================================================*/
	public void RemoveComparator(CardTrainingComparator comparator)
	{
		// Removing an absent comparator is a no-op and skips the recalculation.
		if(!_comparators.Contains(comparator))
		{
			return;
		}
		
		_comparators.Remove(comparator);
		CalculateXP();
	}
	
	/*===========================================================================*/
	private void CalculateXP()
	{
		// All totals and aggregators are rebuilt from scratch on each call, so they always match
		// the current comparator list.
		_comboModifier = 0.0f;
		_comparatorXP = _comparatorAffinityXP = _comboXP = 0;
		
		_bonuses.Clear();
		
		// Pass 1 - Iterate through ALL of the comparators so that I can calculate the affinity amounts.
		foreach(CardTrainingComparator comparator in _comparators)
		{
			_comparatorXP += comparator.TotalXP;
			_comparatorAffinityXP += comparator.MatchingTagsXP;
			
			// A consumable with several combo tags joins one aggregator per tag.
			foreach(string tag in comparator.Consumable.GetComboTags())
			{
				if(!_bonuses.ContainsKey(tag))
				{
					_bonuses[tag] = new CardTrainingComboAggregator(tag);
				}

				_bonuses[tag].AddConsumable(comparator.Consumable);
			}
		}

		foreach(CardTrainingComboAggregator aggregator in _bonuses.Values.ToList())
		{
			aggregator.CalculateAndNotify();
			_comboModifier += aggregator.BonusModifier;
		}
		
		// Combo XP scales only the comparator XP and rounds up, e.g. a modifier of 0.15 on 210 XP
		// gives 31.5, stored as 32.
		_comboXP = Mathf.CeilToInt(_comboModifier * _comparatorXP);
	}
}
