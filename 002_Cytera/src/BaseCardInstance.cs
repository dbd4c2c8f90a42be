/*
 * Wraps a card prototype with a per-instance id and level data, resolving tier and class
 * prototypes through GameManager.DataManager when constructed. Combat stats come from the
 * prototype, scaled by the class-level prototype, and names go through GameManager.TextManager.
 * The power getters each pick the first qualifying id from the prototype's power lists. The
 * highest reachable tier is found by walking the evolution chain, then cached per instance and in
 * a static per-prototype dictionary.
 */
using UnityEngine;
using System.Collections.Generic;
using Cytera.Core;

// base class for the card instance combat card and player card
// associating the card prototype to the instance data.

public abstract class BaseCardInstance : IInventoryItem 
{
	protected CardPrototype _prototype;
	protected CardClassPrototype _class;
	/// <summary>
	/// The constructor does not assign this, yet Level, Attack and HP read it, so a subclass must
	/// set it before those are used.
	/// </summary>
	protected CardClassLevelPrototype _classLevel;
	protected CardTierPrototype _tier;
	protected int _id;
	/// <summary>
	/// -1 marks the tier as not yet computed; MaxTier fills it on first read.
	/// </summary>
	protected int _maxTier = -1;
    public abstract TextureResourceSwapper ApplyToTexture(UITexture tex, TextureResourceId.Size size);

	public BaseCardInstance( CardPrototype prototype, int id = -1 )
	{
		_prototype = prototype;
		_id = id;
		_tier = GameManager.DataManager.GetTier(_prototype.cardTier);
		_class = GameManager.DataManager.GetClass(_prototype.cardClass);
	}

	// global cache of card maxTiers 
	protected static Dictionary<string, int> _maxTiers = new Dictionary<string, int>();
	
	public int GetId()
	{
		return _id;
	}

	public void SetID(int newId)
	{
		// -1 means unassigned; replacing an existing id is logged but still goes through.
		if (_id != -1)
		{
			GameLog.Log("[CardInstance] Card " + _id + " already has an ID, assigned new ID of " + newId, "SYSTEM");
		}

		_id = newId;
	}

	public string GetInstanceId()
	{
		return _id.ToString();
	}

	public string GetPrototypeId()
	{
		return _prototype.id;
	}
	
	public string SeenKey()
	{
		return "c:" + GetPrototypeId();
	}
	
	public string GetName()
	{
		return GameManager.TextManager.GetText(_prototype.cardNameKey);
	}

	public string Description()
	{
		return GameManager.TextManager.GetText(_prototype.description);
	}

	public string GetTextureId()
	{
		return _prototype.portraitImg;
	}
	
	public int Id
	{
		get
		{
			return _id;
		}
	}
	
	// Instance Values

	public int Level
	{
		get{ return _classLevel.level; }
	}

	public CardClassLevelPrototype ClassLevelPrototype
	{
		get{ return _classLevel; }
	}

	public CardClassPrototype ClassPrototype
	{
		get{ return _class; }
	}

	public int EncounterLevel
	{
		// Example: startEL 5 and levelEL 2 at level 3 give 5 + 3 * 2 = 11.
		get { return _prototype.startEL + (Level * _prototype.levelEL); }
	}
	
	public int Attacks
	{
		get { return _prototype.attacks; }
	}
	
	public int Attack
	{
		// Rounds up after scaling: attack 10 with attackAdj 0.25 gives 12.5, returned as 13; HP
		// scales the same way.
		get { return Mathf.CeilToInt(_prototype.attack * (1 + _classLevel.attackAdj)); }
	}
	
	public float MissChance
	{
		get { return _prototype.missChance; }
	}
	
	public float DodgeChance
	{
		get { return 0f; }
	}


	public int HP
	{
		get {  return Mathf.CeilToInt(_prototype.hp * ( 1 + _classLevel.hpAdj ) ); }
	}
	
	public int Slots
	{
		get {  return _prototype.slots; }
	}
	
	public int MaxLevel
	{
		get { return _tier.cardLevelCap; }
	}
	
	public bool IsMaxedOut()
	{
		return Level >= MaxLevel;
	}
	
	public string CardBase
	{
		get { return _prototype.cardBase; }
	}
	
	public string EvolutionResult
	{
		get { return _prototype.evolutionResult; }
	}
	
	
	public int TierNum
	{
		get { return _tier.tierNum; }
	}
	
	public int MaxTier
	{
		get 
		{
			if (_maxTier == -1)
			{
				_maxTier = GetMaxTier();
			}
			return _maxTier;
		}
	}
	public CardTierPrototype GetTier()
	{
		return _tier;
	}
	
	public CardClassPrototype GetClass()
	{
		return _class;
	}
	
	public CardPrototype GetPrototype()
	{
		return _prototype;
	}
	public PowerPrototype GetSpecialPower()
	{
		PowerPrototype power = null;
		
		// Takes the first active power not also listed as a standard attack, or null when none
		// qualifies.
		foreach (string powerId in _prototype.activePowers)
		{
			if (!_prototype.standardAttacks.Contains(powerId) )
			{
				power = GameManager.DataManager.GetPower(powerId);
				break;
				
			}
		}
		
		return power;
	}
	
	public PowerPrototype GetStandardPower()
	{
		PowerPrototype power = null;
		foreach (string powerId in _prototype.standardAttacks)
		{
			power = GameManager.DataManager.GetPower(powerId);
			break;
		}
		
		return power;
	}
	
	public PowerPrototype GetPassivePower()
	{
		PowerPrototype passivePower = null;
		foreach( string str in _prototype.passivePowers )
		{
			if (!_prototype.standardAttacks.Contains(str) )
			{
				passivePower = GameManager.DataManager.GetPower(str);
				break; // just support one passive for now 
			}
		}
		return passivePower;
	}
	
	public int GetMaxTier()
	{
		if (!_maxTiers.ContainsKey(_prototype.id))
		{
			int maxTier = 0;
			
			// Recurses through temporary instances to the end of the evolution chain; an evolution
			// id the data manager cannot resolve ends the chain at this card's own tier.
			CardPrototype evolvedCer = ( _prototype.evolutionResult == null ? null : GameManager.DataManager.GetCard(_prototype.evolutionResult));

			if (evolvedCer != null)
			{
				PlayerCardInstance cer = new PlayerCardInstance(evolvedCer, 0);
				maxTier = cer.GetMaxTier();
			}
			else
			{
				maxTier = TierNum;
			}
			
			_maxTiers.Add(_prototype.id, maxTier);
		}
		
		return _maxTiers[_prototype.id];
	}
}
