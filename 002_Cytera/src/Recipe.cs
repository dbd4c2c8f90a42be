/*
 * Defines evolution recipes and the inventory sets they use. A Recipe gets its prototype from an
 * IRecipeSource and builds one requirement per card and part entry, cards before parts, with the
 * self key standing for the source's own prototype. It can fill each requirement from the player's
 * inventory. Part requirements hold a separate PartsSet of the units they would use, from which
 * the recipe discount and consume changes are derived; filling leaves the player's own sets
 * unchanged. PackSet and PartsSet are the InventorySet kinds for packs and parts.
 */
using System;
using System.Collections.Generic;
using Cytera.Core;
using System.Linq;
using UnityEngine;

/// <summary>
/// Abstract base for one recipe input: it keeps the source and the required prototype id and count,
/// and leaves filling, discount and consume changes to subclasses.
/// </summary>
public abstract class IRecipeRequirement 
{
	public abstract string IngredientName();
	public abstract void ApplyIngredientTextureTo(UITexture tex, TextureResourceId.Size size);
	public abstract int IngredientTierNum();
	
	protected IRecipeSource _source;
	protected string _protoId;
	protected int _numRequired;

	protected IRecipeRequirement(IRecipeSource source, string protoId, int numRequired)
	{
		_source = source;
		_protoId = protoId;
		_numRequired = numRequired;
	}

	public string PrototypeId() { return _protoId; }
	public int NumRequired() { return _numRequired; }
	/// <summary>
	/// A requirement of 0 counts as filled even when empty.
	/// </summary>
	public bool IsFilled() { return NumFilled() >= NumRequired(); }
	public abstract int NumFilled();
	public abstract void Fill(IRecipeIngredient ingredient);
	public abstract float RecipeDiscount();
	public abstract void Clear();
	public abstract void AutoFill();
	public abstract List<IPlayerChange> GetRequirementChanges();
}

public class PackSet : InventorySet, IInventoryItem 
{
	private readonly PackPrototype _prototype;

	public PackSet(string packId, int quantity) : base(quantity)
	{
		_prototype = GameManager.DataManager.GetPack(packId);
	}

	public object AsData()
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict["id"] = GetPrototypeId();
		dict["quantity"] = GetQuantity();
		return dict;
	}

	public string GetInstanceId()
	{
		return _prototype.id;
	}

	public override string GetPrototypeId()
	{
		return _prototype.id;
	}

	public string SeenKey()
	{
		return "pk:" + GetPrototypeId();
	}

	public string GetName()
	{
		return GameManager.TextManager.GetText(_prototype.title);
	}

	public string Description()
	{
		return GameManager.TextManager.GetText(_prototype.desc);
	}

	public TextureResourceSwapper ApplyToTexture(UITexture tex, TextureResourceId.Size size)
	{
		return null;
	}

	public string ObjectPath()
	{
		return "packs/" + _prototype.fbxObject;
	}

	public override string GetSortKey()
	{
		return _prototype.id;
	}

	public override InventorySet GetSingle()
	{
		// Single-unit copy used by SetContainer.GetAllAsSingles.
		return new PackSet(_prototype.id, 1);
	}

	public string Reward { get { return _prototype.reward; } }
}

/// <summary>
/// Used for storing sets of parts in the dictionary
/// </summary>
public class PartsSet : InventorySet, IConsumable, IInventoryItem, IRecipeIngredient, IRecipeSource, ISellable, ITrainingConsumable
{
	private PartPrototype _prototype;
	protected CardTierPrototype _tier;
	private const string TRAIN_LOOT_TAG = "TrainLoot";
	private const string EVO_LOOT_TAG = "Evo";

	public PartsSet(string partId, int quantity) : base(quantity)
	{
		_prototype = GameManager.DataManager.GetPart(partId);
		_tier = GameManager.DataManager.GetTier(_prototype.tier);
	}

	public PartsSet(PartPrototype proto, int quantity) : base(quantity)
	{
		_prototype = proto;
		_tier = GameManager.DataManager.GetTier(_prototype.tier);
	}

	public object AsData()
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict["prototypeId"] = GetPrototypeId();
		dict["quantity"] = GetQuantity();
		return dict;
	}

	public PartPrototype Prototype { get { return _prototype; } }
	public string EvolutionResult { get { return _prototype.evolutionResult; } }
	public int TierNum { get { return _tier.tierNum; } }

	public string GetInstanceId()
	{
		return _prototype.id;
	}

	public override string GetPrototypeId()
	{
		return _prototype.id;
	}

	public string SeenKey()
	{
		return "pt:" + GetPrototypeId();
	}
	
	public string GetName()
	{
		return GameManager.TextManager.GetText(_prototype.partName);
	}

	public string Description()
	{
		return GameManager.TextManager.GetText(_prototype.description);
	}

	public TextureResourceSwapper ApplyToTexture(UITexture tex, TextureResourceId.Size size)
	{
		// Important!
		tex.mainTexture = null;

		if (!string.IsNullOrEmpty(_prototype.image))
		{
			return NGUITextureUtils.ReplaceTexture(tex, new TextureResourceId(_prototype.image, "Parts", size));
		}
		return null;
	}

	public override InventorySet GetSingle()
	{
		return new PartsSet(_prototype, 1);
	}

	public override string GetSortKey()
	{
		// Subtracting the tier from 9999 and padding to four digits makes higher tiers sort first
		// under the ordinal comparison. Example: tier 3 gives 9996_Name and tier 1 gives
		// 9998_Name, so tier 3 comes first, and names order parts within a tier.
		return string.Format("{0:D4}_{1}", 9999-_tier.tierNum, GetName()); 
	}

	public int SellPrice()
	{
		// This is the price of the whole set, not of one unit.
		return _prototype.sellPrice * _quantity;
	}

	public ISellableTransaction GetSellTransaction()
	{
		return new SellPartTransaction(this);
	}

	public string GetComparatorId()
	{
		return "Part+" + GetPrototypeId();
	}

	public int GetTrainingXP()
	{
		return _prototype.baseTrainingXP;
	}

	public List<string> GetComparatorTags()
	{
		return _prototype.affinityTags;
	}

	public List<string> GetComboTags()
	{
		return _prototype.comboTags;
	}

	public bool IsTrainingPart()
	{
		// Any part without the Evo tag counts as a training part.
		return !_prototype.cardTags.Contains(EVO_LOOT_TAG);
	}

	public bool HasValidRecipe()
	{
		return _prototype.evolutionResult != null && _prototype.evolutionRecipe != null;
	}

	public RecipePrototype GetRecipePrototype()
	{
		RecipePrototype recipe = GameManager.DataManager.GetRecipe(_prototype.evolutionRecipe);
		return recipe;
	}

	public string GetSourcePrototypeId()
	{
		return GetPrototypeId ();
	}

	public float GetRecipeCostMultiplier()
	{
		return _prototype.evolutionCostMultiplier;
	}

	public string IngredientName()
	{
		return GetName ();
	}

	public float RecipeDiscount()
	{
		// Scales with the set's quantity, so a requirement's discount grows with the units it
		// holds.
		return _prototype.recipeDiscount*_quantity;
	}

	public bool MeetsSourceConditions()
	{
		return true;
	}

	public IPlayerTransaction GetRecipeTransaction(Recipe recipe)
	{
		return new PartEvolutionTransaction(recipe);
	}

	public bool IsSeen()
	{
		if (GetQuantity() > 0) 
		{
			return GameManager.Player.InventoryManager().CheckSeen (this);
		} 
		else 
		{
			return true; // not applicable since we don't have any
		}
	}

	public IPlayerChange GetConsumeChange()
	{
		RemovePartsChange change = new RemovePartsChange(this);
		return change;
	}

	/// <summary>
	/// Explicit implementation for ITrainingConsumable, forwarding to the InventorySet quantity.
	/// </summary>
	int ITrainingConsumable.GetQuantity()
	{
		return GetQuantity();
	}
}

public class PartRecipeRequirement : IRecipeRequirement
{
	private PartPrototype _proto;
	private PartsSet _ingredient;

	public PartRecipeRequirement(IRecipeSource source, string protoId, int count) : base(source, protoId, count)
	{
		_proto = GameManager.DataManager.GetPart(protoId);
	}

	public override void Fill(IRecipeIngredient ingredient)
	{
		PartsSet part = ingredient as PartsSet;
		// Ingredients of another class or another prototype are ignored, leaving the current fill
		// as it was.
		if (part == null || part.GetPrototypeId() != _protoId)
		{
			return;
		}
		// When the recipe's source is this same part, one unit of the stack is the source itself
		// and is held back. Example: with 3 required, 3 owned and a source of this prototype,
		// fillCount is min(3, 3-1) = 2, so the requirement stays unfilled.
		bool isEvoRecipe = _source.GetSourcePrototypeId() == _protoId;
		int used = isEvoRecipe ? 1 : 0;
		int fillCount = Mathf.Min(_numRequired, Mathf.Max(part.GetQuantity()-used, 0));
		if (fillCount > 0)
		{
			// A new set holds the units to use, so the set passed in is not changed. A fill count
			// of 0 leaves any earlier _ingredient in place.
			_ingredient = new PartsSet(_protoId, fillCount);
		}
	}

	public override string IngredientName()
	{
		return GameManager.TextManager.GetText(_proto.partName);
	}

	public override int IngredientTierNum()
	{
		return GameManager.DataManager.GetTier(_proto.tier).tierNum;
	}

	public override void ApplyIngredientTextureTo(UITexture tex, TextureResourceId.Size size)
	{
		if (!string.IsNullOrEmpty(_proto.image))
		{
			NGUITextureUtils.ReplaceTexture(tex, new TextureResourceId(_proto.image, "Parts", size));
		}
	}

	public override int NumFilled()
	{
		return _ingredient != null ? _ingredient.GetQuantity() : 0;
	}

	public override void Clear()
	{
		_ingredient = null;
	}

	public override float RecipeDiscount()
	{
		float baseValue = _ingredient != null ? _ingredient.RecipeDiscount() : 0;
		return baseValue;
	}

	public override void AutoFill()
	{
		// Clearing first means a part that is no longer owned leaves the requirement empty.
		Clear();
		PartsSet part = GameManager.Player.InventoryManager().Parts().Get(_protoId);
		if (part != null)
		{
			Fill (part);
		}
	}

	public override List<IPlayerChange> GetRequirementChanges()
	{
		List<IPlayerChange> changes = new List<IPlayerChange>();
		if (_ingredient != null)
		{
			// The change is built from the filled set, which holds fillCount units, not from the
			// inventory set.
			changes.Add (_ingredient.GetConsumeChange());
		}
		return changes;
	}
}

public class Recipe
{
	public const string SELF_KEY = "[self]";

	private IRecipeSource _source;
	private RecipePrototype _proto;
	private List<IRecipeRequirement> _requirements = new List<IRecipeRequirement>();

	public Recipe(IRecipeSource source, bool autoFill = true)
	{
		_source = source;
		_proto = source.GetRecipePrototype();

		// Cards first - put Cards before Parts so that we get better cards
		foreach (string key in _proto.cards.Keys.ToList())
		{
			// SELF_KEY entries point at the source's own prototype, which is why
			// PartRecipeRequirement.Fill holds one unit back.
			string resourceId = key == SELF_KEY ? _source.GetSourcePrototypeId() : key;

			int numRequired = _proto.cards[key];
			CardRecipeRequirement req = new CardRecipeRequirement(source, resourceId, numRequired);
			_requirements.Add (req);
			if (autoFill)
			{
				req.AutoFill();
			}
		}
		foreach (string key in _proto.parts.Keys.ToList())
		{
			string resourceId = key == SELF_KEY ? _source.GetSourcePrototypeId() : key;

			int numRequired = _proto.parts [key];
			PartRecipeRequirement req = new PartRecipeRequirement(source, resourceId, numRequired);
			_requirements.Add (req);
			if (autoFill)
			{
				req.AutoFill();
			}
		}
	}

	public IRecipeSource GetSource()
	{
		return _source;
	}

	public List<IRecipeRequirement> Requirements()
	{
		return _requirements;
	}

	public List<IRecipeRequirement> FilledRequirements()
	{
		return _requirements.FindAll (obj => { return obj.IsFilled(); });
	}

	public bool AllRequirementsFilled()
	{
		// Returns true for a recipe with no requirements.
		IRecipeRequirement req = _requirements.Find(obj => {return obj.IsFilled() == false; });
		return req == null;
	}

	public CurrencyType CurrencyType()
	{
		return _proto.currencyType;
	}

	public int CurrentCost()
	{
		float discount = 0;
		foreach (IRecipeRequirement req in _requirements)
		{
			discount += req.RecipeDiscount();
		}
		// Discounts from all requirements add up before scaling. Example: baseCost 100, multiplier
		// 1.5 and total discount 0.2 give ceil(100*1.5*0.8) = 120. A total discount above 1 would
		// go negative and is clamped to 0.
		return Mathf.Max(Mathf.CeilToInt(_proto.baseCost*_source.GetRecipeCostMultiplier()*(1-discount)), 0);
	}

	public bool CanExecute()
	{
		// Checks the source's rules and the currency, with the cost passed as a negative amount;
		// whether requirements are filled is not part of this check.
		return _source.HasValidRecipe() && _source.MeetsSourceConditions() && GameManager.Player.CurrencyManager().CheckCurrency(CurrencyType(), -CurrentCost());
	}

	/// <summary>
	/// Executes the recipe by queueing the source's recipe transaction
	/// </summary>
	/// <param name="completeDelegate">If this is set, then the transaction will trigger the callback</param>
	public void ExecuteRecipe(TransactionCompleteDelegate completeDelegate = null)
	{
		IPlayerTransaction transaction = _source.GetRecipeTransaction(this);
		// The delegate is assigned even when null, so any callback the transaction carried is
		// replaced.
		transaction.OnClientComplete = completeDelegate;
		GameManager.TransactionManager.QueueTransaction(transaction);
	}

}
