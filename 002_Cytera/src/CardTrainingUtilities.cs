/*
 * Computes training rewards for cards. CardTrainingComparator prices the XP that one consumable
 * gives one trainable. CardTrainingComboAggregator collects the consumables used together and
 * splits them into combo sets of distinct comparator ids. Each set of three to five becomes a
 * CardTrainingComboBonus whose modifier comes from a per-size data prop; the aggregator sums those
 * modifiers and queues one event per bonus. The bonus and comparator classes each read their data
 * props into static fields on their first construction and reuse them afterwards.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Cytera.Core;

public class CardTrainingComboBonus
{
	private string _tag;
	private float _bonusModifier;
	private List<ITrainingConsumable> _consumables = new List<ITrainingConsumable>();
	private string _description;
	private static bool _propsSet = false;
	/// <summary>
	/// Maps each combo size from MIN_SET_SIZE to MAX_SET_SIZE to the bonus read from the props
	/// TrainingComboBonus3 to TrainingComboBonus5, shared by all instances.
	/// </summary>
	private static Dictionary<int,float> _comboBonus = new Dictionary<int, float>();

	public CardTrainingComboBonus(string tag, List<ITrainingConsumable> consumables)
	{
		_tag = tag;
		_consumables = consumables;

		_description = GameManager.TextManager.GetText(("COMBO_" + _tag).ToUpper());

		if (!_propsSet)
		{
			_propsSet = true;
			for (int i = CardTrainingComboAggregator.MIN_SET_SIZE; i <= CardTrainingComboAggregator.MAX_SET_SIZE; i++)
			{
				_comboBonus[i] = GameManager.DataManager.GetPropAsFloat("TrainingComboBonus" + i);
			}
		}

		// The combo size must lie in the loaded range: a list of 2 or 6 consumables has no key
		// here, and the dictionary lookup throws.
		_bonusModifier = _comboBonus[consumables.Count];
	}

	public float BonusModifier
	{
		get { return _bonusModifier; }
	}

	public List<ITrainingConsumable> Consumables
	{
		get { return _consumables; }
	}

	public string Description
	{
		get { return _description; }
	}
}


public class CardTrainingComboAggregator
{
	public const int MIN_SET_SIZE = 3;
	public const int MAX_SET_SIZE = 5;

	private string _tag;
	private float _bonusModifier;
	private List<ITrainingConsumable> _consumables = new List<ITrainingConsumable>();
	private List<CardTrainingComboBonus> _bonuses = new List<CardTrainingComboBonus>();

	public CardTrainingComboAggregator(string tag)
	{
		_tag = tag;
	}

	public float BonusModifier { get { return _bonusModifier; } }

	public void AddConsumable(ITrainingConsumable consumable)
	{
		_consumables.Add(consumable);
	}

	/// <summary>
	/// The guard counts added entries rather than units, so a single part set of quantity 10
	/// returns at once. Bonuses add to those from earlier calls, since _bonuses and _bonusModifier
	/// are not reset here.
	/// </summary>
	public void CalculateAndNotify()
	{
		if (_consumables.Count < MIN_SET_SIZE)
		{
			return;
		}
		// Consumable to quantity mapping
		Dictionary<ITrainingConsumable, int> quantityUsedMap = new Dictionary<ITrainingConsumable, int>();
		foreach (ITrainingConsumable consumable in _consumables)
		{
			// Works on a local count of remaining units, so the consumables themselves are not
			// changed. A consumable added twice keeps a single entry holding its own quantity.
			quantityUsedMap[consumable] = consumable.GetQuantity();
		}

		bool searchingForMoreCombos = true;
		while (searchingForMoreCombos)
		{
			List<ITrainingConsumable> tmpKeys = quantityUsedMap.Keys.ToList();

			List<string> idsAddedThisRound = new List<string>();
			List<ITrainingConsumable> combo = new List<ITrainingConsumable>();

			// Each round takes one unit from each distinct comparator id, up to MAX_SET_SIZE.
			// Example: four consumables with distinct ids and quantities 2, 2, 1, 1 give a size-4
			// combo in round one. That leaves two units with different ids, so round two yields
			// only 2 and the search ends.
			foreach (ITrainingConsumable consumable in tmpKeys)
			{
				if (!idsAddedThisRound.Contains(consumable.GetComparatorId()))
				{
					idsAddedThisRound.Add (consumable.GetComparatorId());
					combo.Add(consumable);
					quantityUsedMap [consumable] -= 1;
					if (quantityUsedMap [consumable] <= 0)
					{
						quantityUsedMap.Remove(consumable);
					}
					if (idsAddedThisRound.Count >= MAX_SET_SIZE)
					{
						break;
					}
				}
			}

			if (combo.Count >= MIN_SET_SIZE)
			{
				CardTrainingComboBonus bonus = new CardTrainingComboBonus(_tag, combo);
				_bonuses.Add(bonus);
				_bonusModifier += bonus.BonusModifier;
				GameManager.EventManager.QueueEvent(new CardTrainingComboBonusEvent(bonus));
			}
			else
			{
				searchingForMoreCombos = false;
			}
		}
	}
}


public class CardTrainingComparator 
{
	private ITrainable _trainable;
	private ITrainingConsumable _consumable;
	private int _baseXP;
	private int _matchingCardXP;
	private int _matchingTagsXP;
	private int _matchingAffinityTags;
	private float _bonusMatchingCard;
	private static bool _propsSet = false;
	
	private static float _propBonusMatchingCard;
	private static float _propBonusMatchingTag;
	
	public CardTrainingComparator(ITrainable trainable, ITrainingConsumable consumable)
	{
		_trainable = trainable;
		_consumable = consumable;
		
		if (!_propsSet)
		{
			_propsSet = true;
			_propBonusMatchingCard = GameManager.DataManager.GetPropAsFloat("TrainingMatchingCardBonus");
			_propBonusMatchingTag = GameManager.DataManager.GetPropAsFloat("TrainingMatchingTagBonus");
		}
		CalculateXP();
	}
	
	private void CalculateXP()
	{
		// Matching id's gets a bonus
		if (_consumable.GetComparatorId() == _trainable.GetComparatorId())
		{
			_bonusMatchingCard = _propBonusMatchingCard;
		}
		
		// Intersect drops duplicates, so a tag counts once even if either list repeats it.
		_matchingAffinityTags = _trainable.GetComparatorTags().Intersect(_consumable.GetComparatorTags()).Count();
		_baseXP = _consumable.GetTrainingXP();
		_matchingCardXP = Mathf.CeilToInt(_bonusMatchingCard * _baseXP);
		// Example: base 10 XP, TrainingMatchingCardBonus 0.5, and TrainingMatchingTagBonus 0.25
		// with 2 shared tags give 5 card XP and 5 tag XP, so TotalXP is 20.
		_matchingTagsXP = Mathf.CeilToInt(_matchingAffinityTags * _propBonusMatchingTag * _baseXP);
	}
	
	public ITrainable Trainable
	{
		get { return _trainable; }
	}
	
	public ITrainingConsumable Consumable
	{
		get { return _consumable; }
	}
	
	public int TotalXP
	{
		get { return _baseXP + _matchingCardXP + _matchingTagsXP; }
	}
	
	public int BaseXP
	{
		get { return _baseXP; }
	}
	
	public int MatchingCardXP
	{
		get { return _matchingCardXP; }
	}
	
	public int MatchingTagsXP
	{
		get { return _matchingTagsXP; }
	}
	
	public bool MatchedCard
	{
		get { return _bonusMatchingCard > 0; }
	}
	
	public int NumAffinities
	{
		get { return _matchingAffinityTags; }
	}
}
