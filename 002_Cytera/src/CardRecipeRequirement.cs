/*
 * Tracks which of the player's cards fill one recipe slot that calls for a set number of copies of
 * a single card prototype. Fill takes only matching cards until that number is reached. AutoFill
 * clears the slot and refills it from the inventory, choosing the lowest-XP cards and skipping the
 * recipe's source card and cards it has already picked. The filled cards then supply the summed
 * discount and the consume changes for the slot.
 */
using System.Collections.Generic;

public class CardRecipeRequirement : IRecipeRequirement
{
	private List<PlayerCardInstance> _ingredients = new List<PlayerCardInstance>();
	private CardPrototype _proto;

	public CardRecipeRequirement(IRecipeSource source, string protoId, int count) : base(source, protoId, count)
	{
		_proto = GameManager.DataManager.GetCard(protoId, true);
	}

	public override void Fill(IRecipeIngredient ingredient)
	{
		PlayerCardInstance playercard = ingredient as PlayerCardInstance;
		// Cards of another prototype, non-card ingredients and cards past the required count are
		// ignored without notice, so NumFilled never exceeds the required count.
		if (playercard != null && playercard.GetPrototypeId() == this._protoId && this._ingredients.Count < this._numRequired)
		{
			this._ingredients.Add(playercard);
		}
	}

	public override string IngredientName()
	{
		return GameManager.TextManager.GetText(this._proto.cardNameKey, true);
	}

	public override int IngredientTierNum()
	{
		return GameManager.DataManager.GetTier(this._proto.cardTier, true).tierNum;
	}

	public override void ApplyIngredientTextureTo(UITexture tex, Cytera.Core.TextureResourceId.Size size)
	{
		if (!string.IsNullOrEmpty(this._proto.portraitImg))
		{
			NGUITextureUtils.ReplaceTexture(tex, new Cytera.Core.TextureResourceId(this._proto.portraitImg, "Portraits", size));
		}
	}

	public override int NumFilled()
	{
		return this._ingredients.Count;
	}

	public override void Clear()
	{
		this._ingredients.Clear();
	}

	public override float RecipeDiscount()
	{
		// Adds up the discount of each filled card, so an empty slot gives 0.
		float discount = 0f;
		foreach (PlayerCardInstance playercard in this._ingredients)
		{
			discount += playercard.RecipeDiscount();
		}
		return discount;
	}

	public override void AutoFill()
	{
		Clear();
		List<PlayerCardInstance> excludeCards = new List<PlayerCardInstance>();
		if (this._source is PlayerCardInstance)
		{
			excludeCards.Add(this._source as PlayerCardInstance);
		}
		// Each pass queries the inventory again and takes the lowest-XP unused card. For example,
		// if 2 are required and the inventory holds cards with XP 5, 0 and 9 (none of them the
		// source), the slot gets XP 0, then XP 5. If too few cards exist, the slot stays partly
		// filled.
		for (int i = 0; i < this._numRequired; i++)
		{
			List<PlayerCardInstance> cards = GameManager.Player.InventoryManager().GetCardsByProto(this._protoId).FindAll(obj => !excludeCards.Contains(obj));//only use a card if it hasn't been already used by the recipe		
			if (cards.Count > 0)
			{
				cards.Sort(
					(par1, par2) =>
					{
						return par1.XP.CompareTo(par2.XP);
					});

				Fill(cards[0]);
				excludeCards.Add(cards[0]);
			}
		}
	}

	public override List<IPlayerChange> GetRequirementChanges()
	{
		// Gives one consume change per filled card, in the order the cards were filled.
		List<IPlayerChange> changes = new List<IPlayerChange>();
		foreach (PlayerCardInstance playercard in this._ingredients)
		{
			changes.Add(playercard.GetConsumeChange());
		}
		return changes;
	}
}
