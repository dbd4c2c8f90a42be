/*
 * Grants the player one card as a reward or change. The card comes either from SetCard or from
 * ReadChange: ReadChange looks the card up by key, or else picks one at random from filtered
 * prototypes, and falls back to a default card when nothing qualifies. Execute, inherited from the
 * base, first builds the JSON record and then adds the card to the inventory, so the card is
 * registered before it is added. The Title, Description, tier and widget members all read from the
 * single card instance held here.
 */
using UnityEngine;
using Cytera.Core;
using System.Collections.Generic;
using System.Linq;

public class AddCardChange : IRewardablePlayerChange
{
    /// <summary>
    /// Set by ReadChange when the change parameters contain "addImmediate"; DoExecute then also
    /// puts the card into the main squad.
    /// </summary>
    private bool _autoAddToSquad = false;

    /// <summary>
    /// Created once by either SetCard or ReadChange; every other member reads this field, so one of
    /// those two must run first.
    /// </summary>
    private PlayerCardInstance _cardInst;
	
	public AddCardChange() : base() {}

    public override bool DisplayableMissionReward
    {
        get { return true; }
    }

	/// <summary>
	/// Runs after DoGenerateJson, because the base Execute calls GenerateJson first.
	/// </summary>
	protected override void DoExecute()
	{
        GameManager.Player.InventoryManager().AddCard(_cardInst);

        if (_autoAddToSquad)
        {
            GameManager.Player.SquadManager().GetMainSquad().AddCard(_cardInst);
        }
	}
	
	protected override string JsonKey() 
	{
		return "addCard";
	}
	
	protected override void DoGenerateJson() 
	{
        // Registration comes before GetId is read below, and because of the base Execute order it
        // also comes before the AddCard in DoExecute.
        GameManager.Player.InventoryManager().RegisterCard(_cardInst);

		dataNode["cardId"] = _cardInst.GetId();
		dataNode["cardPrototypeId"] = _cardInst.GetPrototypeId();
	}

    public PlayerCardInstance GetCardInstance()
    {
        return _cardInst;
    }

    /// <summary>
    /// The card is built with id -1 and the second constructor argument is 0. A second call throws,
    /// so the instance cannot be replaced.
    /// </summary>
    public void SetCard(CardPrototype cardProto)
    {
        if (_cardInst != null)
        {
            throw new System.ApplicationException("[AddCardChange] Already have a card instance");
        }
        _cardInst = new PlayerCardInstance(cardProto, 0, -1);
    }

    // Get the card instance from criteria / set ID based on inventory
    public override void ReadChange(ReadableChangePrototype changeProto, bool bombOnFailure = false )
    {
        // Only ChangeAddItemPrototype carries the key, filters and cardId used below, so any other
        // prototype type throws.
        ChangeAddItemPrototype addProto = changeProto as ChangeAddItemPrototype;
        if (addProto == null)
        {
            throw new System.ApplicationException("[AddCardChange] Invalid change proto supplied");
        }

        CardPrototype cardProto = null;
        if (addProto.itemKey != null)
        {
            // A given key takes precedence and the filters are ignored.
            cardProto = GameManager.DataManager.GetCard(addProto.itemKey, false);
        }
        else
        {
            // Randomize from filters
            List<CardPrototype> choices = new List<CardPrototype >(GameManager.DataManager.GetCards().Values);
            // An empty filter list means no filtering, so every card prototype stays a candidate.
            if (addProto.tierFilters.Count > 0)
            {
                choices = choices.FindAll(delegate(CardPrototype obj)
                {
                    return addProto.tierFilters.Contains(obj.cardTier);
                });
            }
            if (addProto.tagFilters.Count > 0)
            {
                choices = choices.FindAll(delegate(CardPrototype obj)
                {
                    // A card passes only if it carries every filter tag. For example, filters
                    // {fire, rare} against tags {fire, rare, big} give 2 == 2 and the card passes,
                    // while tags {fire} give 1 and it is dropped.
                    int commonTags = System.Linq.Enumerable.Intersect(addProto.tagFilters, obj.cardTags).Count();
                    return commonTags == addProto.tagFilters.Count;
                });
            }
            if (choices.Count > 0)
            {
                // Unity's integer Random.Range excludes its upper bound, so the index runs from 0
                // to Count-1.
                int randChoice = Random.Range(0, choices.Count);
                cardProto = choices[randChoice];
            }
        }

        if (cardProto == null)
        {
            // With bombOnFailure set, no fallback is tried and the throw below fires.
            if (!bombOnFailure)
            {
                GameLog.LogAlways("[AddPack] Using default missing card");
                cardProto = GameManager.DataManager.GetCard(GameManager.DataManager.GetProp("DefaultMissingCard", true), true);
            }
            // This is also reached when the default card lookup itself returns null.
            if (cardProto == null)
            {
                throw new System.ApplicationException("[AddCardChange] No Card qualified for criteria!");
            }
        }

        // Unlike SetCard, the instance takes its id from the prototype's cardId.
        _cardInst = new PlayerCardInstance(cardProto, 0, addProto.cardId);
        _autoAddToSquad = changeProto.parameters.Contains("addImmediate");
    }

    public override int BaseRewardTier()
    {
        return _cardInst.TierNum;
    }
	
	public override string Title()
	{
		return _cardInst.GetName();
	}
	
	public override string Description()
	{
		return _cardInst.GetName();
	}

	public override bool HasSeen()
	{
		return GameManager.Player.InventoryManager().CheckSeen(_cardInst);
	}

	public override void ApplyToWidget( UIWidget widget )
	{
		UITexture tex = widget as UITexture;
		if(tex != null)
		{
            // HD screens use texture size 0 and all others use size 1; widgets that are not a
            // UITexture are left untouched.
            _cardInst.ApplyToTexture(tex, (Cytera.Core.TextureResourceId.Size)(DeviceProfileManager.CurrentScreenCategory == DeviceScreenCategory.HD ? 0 : 1));
		}
	}

	public override string PrefabName()
	{
		return ChangePrefabUtil.GetPrefabNameForChange("card", this);
	}
}
