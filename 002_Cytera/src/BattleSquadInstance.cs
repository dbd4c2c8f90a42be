/*
 * Builds a battle copy of a squad, with the optional helper card's id written into slot index 4 in
 * place of whatever the squad held there. When cards are resolved, a slot holding the helper's id
 * maps to the helper instance; every other slot is looked up in the player's inventory.
 */
using System.Collections.Generic;
using System.Linq;
using Cytera.Valrevex.Common.DataModel;

public class BattleSquadInstance : SquadInstance
{
    private readonly BaseCardInstance _helperCard;

    public BattleSquadInstance(SquadInstance squad, BaseCardInstance helperCard)
        : base(squad.GetName())
    {
        _helperCard = helperCard;

        List<int> slotData = squad.GetSlotData().ToList();
        if (_helperCard != null)
        {
            // The source squad needs at least five slots. For slots [a,b,c,d,e], e is replaced by
            // the helper id, and the source squad keeps its own copy unchanged.
            slotData[4] = _helperCard.GetId();
        }

        _slots = slotData.ToArray();
    }

    public override BaseCardInstance[] GetCards()
    {
        var cards = new BaseCardInstance[_slots.Length];
        for (int i = 0; i < _slots.Length; i++)
        {
            var slotData = _slots[i];
            // Any slot whose id equals the helper's id resolves to the helper instance, even if
            // that id also exists in the inventory.
            cards[i] = _helperCard != null && slotData == _helperCard.GetId() ?
                _helperCard : GameManager.Player.InventoryManager().GetCardById(_slots[i]);
        }
        return cards;
    }

    protected override bool ValidSlot(int slot)
    {
        return slot >= 0 && slot < BattleConstants.MAX_SQUAD_SIZE;
    }
}
