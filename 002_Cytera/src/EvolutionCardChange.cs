/*
 * Replaces a card in the inventory with its evolved form. The constructor resolves the evolved
 * prototype at once and gives the new instance the old card's id. Execute records the id and both
 * prototype ids, then removes the old card and adds the new one.
 */
using UnityEngine;
using Cytera.MobileNetwork;

public class EvolutionCardChange : IPlayerChange
{	
	private PlayerCardInstance _oldCard;
	private PlayerCardInstance _newCard;

	public EvolutionCardChange(PlayerCardInstance cardToTransform) : base()
	{
        // A card with no evolution result throws here, so no change object exists for it.
        if (cardToTransform.EvolutionResult == null)
        {
            throw new System.ApplicationException("[EvolutionCardChange] Invalid card to evolve: " + cardToTransform.GetPrototypeId());
        }
					
		_oldCard = cardToTransform;
        CardPrototype cardProto = GameManager.DataManager.GetCard(_oldCard.EvolutionResult, false);
		// Passing _oldCard.Id keeps the inventory id unchanged across the evolution.
		_newCard = new PlayerCardInstance(cardProto, 0, _oldCard.Id);
	}

	protected override void DoExecute()
	{
		// Removal precedes the add, so both instances, which share one id, are never held at the
		// same time.
		GameManager.Player.InventoryManager().RemoveCard(_oldCard);
		GameManager.Player.InventoryManager().AddCard(_newCard);
	}
	
	protected override string JsonKey() 
	{
		return "evolveCard";
	}
	
	protected override void DoGenerateJson() 
	{
		dataNode["cardId"] = _oldCard.GetId();
		dataNode["evolveFrom"] = _oldCard.GetPrototypeId();
		dataNode["evolveTo"] = _newCard.GetPrototypeId();
	}
}
