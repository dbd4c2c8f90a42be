/*
 * Puts an NPC card into the first empty slot of an army's current squad. The constructor looks up
 * the card prototype by id, logs an error when it is missing, and pre-registers the card's powers
 * with the battle reaction cache. Execute later finds the slot, builds the card object and swaps
 * it into the squad component.
 */
using UnityEngine;

using Cytera.Core;
using Cytera.MobileNetwork;


/// <summary>
/// Used to add cards to the squad at events.
/// Only works for npcs.
/// </summary>
public class AddCardToSquad : AbstractInstruction
{
    private readonly ArmyType _armyType;
    private readonly CardPrototype _cardPrototype;
    private readonly int _cardLevel;

    public AddCardToSquad(ArmyType armyType, string cardId, int cardLevel)
    {
        _armyType = armyType;
        _cardLevel = cardLevel;

        _cardPrototype = GameManager.DataManager.GetCard(cardId, true);
        if (_cardPrototype == null)
        {
            FatalError("AddCardToSquad references a non-existing card: " + cardId);
        }

        BattleManager.Instance.BattleReactionCache.AddPowersToCacheInFuture(_cardPrototype);
    }

    public CardPrototype CardPrototype
    {
        get { return _cardPrototype; }
    }

    public override void Execute()
    {
        // Marked completed first so the sequencer moves on even when no slot is free and Execute
        // returns early.
        state = ActivityScriptSequencer.SequenceState.COMPLETED;

        // Field is full, can't add a new card.
        int openIndex = -1;
        GameObject squadGO = BattleManager.Instance.GetCurrentSquadFor(_armyType);
        // Slots are scanned from 0 upward; with slots 0 and 1 filled and slot 2 empty, openIndex
        // becomes 2.
        for (int i = 0; i < BattleConstants.MAX_SQUAD_SIZE; i++)
        {
            GameObject neoGO = SquadUtils.GetCardAt(squadGO, i);
            if (CardUtils.IsEmpty(neoGO))
            {
                openIndex = i;
                break;
            }
        }

        if (openIndex == -1)
        {
            GameLog.Log("[AddCardToSquad] No empty slots. Aborting.", "BATTLE");
            return;
        }

        // npc for now.
        NPCCardInstance card = new NPCCardInstance(_cardPrototype, _cardLevel, -1);
        
        GameObject neoCard = BattleFactory.CreateCard(squadGO, card, _armyType, openIndex);
        squadGO.GetComponent<SquadComponent>().ReplaceCardAt(neoCard, openIndex);
    }
}
