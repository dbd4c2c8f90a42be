/*
 * Represents a card the player owns, holding its XP and deriving its class level from it. The same
 * object serves as a training target and consumable, a recipe source and ingredient, and a
 * sellable item. Training adds XP, recomputes the level, and queues a level-up event when the
 * level rises.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerCardInstance : BaseCardInstance, IPlayerData, IConsumable, IRecipeIngredient, IRecipeSource, ISellable, ITrainable, ITrainingConsumable 
{
	private int _xp;

	public PlayerCardInstance(CardPrototype prototype, int xp = 0, int id = -1) : base(prototype, id)
	{
		_xp = xp;
		FindLevel();
	}

	public object AsData()
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict["id"] = GetId();
		dict["prototypeId"] = GetPrototypeId();
		dict["xp"] = _xp;
		return dict;
	}

	public int XP { get { return _xp; } }

	/// <summary>
	/// Gives the fraction of the way through the current level, capped at 1. Example: startXP 100,
	/// maxXP 300 and XP 250 give 150/200 = 0.75.
	/// </summary>
	public float LevelProgress { get { return Mathf.Min(1f, (float)(_xp-_classLevel.startXP) / (float)(_classLevel.maxXP-_classLevel.startXP)); } }

	private void FindLevel()
	{
		_classLevel = FindLevel(_xp);
		Assert.Test(_classLevel != null, "[PlayerCard] Could not find valid class level");
	}


	public CardClassLevelPrototype FindLevel(int xp)
	{
		// Takes the last level, in list order, whose startXP is at or below xp, then clamps to
		// MaxLevel when that level is higher.
		CardClassLevelPrototype level = _class.levels.FindLast(obj => { return obj.startXP <= xp; });

		// Set to max level, if we gone over 
		if (level.level > MaxLevel)
		{
			level = _class.levels.Find(obj => { return obj.level == MaxLevel; });
		}

		return level;
	}

	public void Train(int xp)
	{
		Assert.Test (xp >= 0);
		int startLevel = _classLevel.level;
		// Card data is captured before XP changes, so the level-up event gets the pre-training
		// state.
		CardData diffTarget = GameManager.Player.GetCardData(this);
		_xp += xp;
		FindLevel();
		if (_classLevel.level > startLevel)
		{
			// We've leveled up!
			GameManager.EventManager.QueueEvent(new CardLevelUpEvent(this, diffTarget));
		}
	}

	public int SellPrice()
	{
		// Example: sellPrice 100 and sellPriceAdj 0.25 give ceil(125) = 125.
		return Mathf.CeilToInt(_prototype.sellPrice * (1f + _classLevel.sellPriceAdj));
	}


	public ISellableTransaction GetSellTransaction()
	{
		return new SellCardTransaction(this);
	}

	public int GetLevel()
	{
		return Level;
	}

	public string GetComparatorId()
	{
		// Cards of the same prototype share this id, so a combo round in
		// CardTrainingComboAggregator takes at most one of them.
		return "Card_" + GetPrototypeId();
	}

	public int GetTrainingXP()
	{
		return Mathf.CeilToInt(_tier.baseTrainingXP * (1f + _classLevel.trainingXPAdj));
	}

	public int GetQuantity()
	{
		// Each card counts as one unit when training combos are formed.
		return 1;
	}

	public List<string> GetComparatorTags()
	{
		return _prototype.affinityTags;
	}

	public List<string> GetComboTags()
	{
		return _prototype.comboTags;
	}

	public IPlayerChange GetTrainingPerformedChange(int xp)
	{
		TrainingCardChange change = new TrainingCardChange(this, xp);
		return change;
	}

	public bool HasValidRecipe()
	{
		return _prototype.evolutionResult != null && _prototype.evolutionRecipe != null;
	}

	public bool MeetsSourceConditions()
	{
		return IsMaxedOut();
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
		return _tier.evolutionCostMultiplier;
	}

	public string IngredientName()
	{
		return GetName ();
	}

	public float RecipeDiscount()
	{
		return _prototype.recipeDiscount;
	}

	public IPlayerTransaction GetRecipeTransaction(Recipe recipe)
	{
		return new CardEvolutionTransaction(recipe);
	}

	public override Cytera.Core.TextureResourceSwapper ApplyToTexture(UITexture tex, Cytera.Core.TextureResourceId.Size size)
	{
		// Important!
		tex.mainTexture = null;

		if (!string.IsNullOrEmpty(_prototype.portraitImg))
		{
			return NGUITextureUtils.ReplaceTexture(tex, new Cytera.Core.TextureResourceId(_prototype.portraitImg, "Portraits", size))
				.WithErrorHandler((id,err,timedOut, ex) => {
					if (tex != null)
					{
						// The null check covers a texture destroyed before the load failed.
						tex.mainTexture = Resources.Load<Texture>("UI/CardNotFound");
					}
					Cytera.Core.GameLog.LogAlways("[PlayerCardInstance] Could not load portrait image: " + err);
				});
		}
		return null;
	}

	public IPlayerChange GetConsumeChange()
	{
		RemoveCardChange change = new RemoveCardChange(this);
		return change;
	}
}

public class WandererCardInstance : PlayerCardInstance
{

	public WandererCardInstance(CardPrototype prototype, int xp) : base(prototype, xp)
	{
		// Replaces the id set by the base constructor (-1 by default) with the next
		// NPCCardInstance._nextId value, incrementing that counter.
		_id = NPCCardInstance._nextId++;
	}

}
