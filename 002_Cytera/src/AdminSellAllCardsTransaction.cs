/*
 * Admin transaction that removes every card the player owns, queuing one RemoveCardChange per card
 * in the inventory list taken at construction.
 */
using System.Collections.Generic;

public class AdminSellAllCardsTransaction : IPlayerTransaction
{
    public AdminSellAllCardsTransaction() : base(false)
    {
        _immediate = true;
        List<PlayerCardInstance> cards = GameManager.Player.InventoryManager().GetCards();
        foreach (PlayerCardInstance inst in cards)
        {
            // Each RemoveCardChange re-evaluates all squads when it runs, so squads are checked
            // once per removed card.
            RemoveCardChange removeCard = new RemoveCardChange(inst);
            AddChange(removeCard);
        }
    }

    protected override string JsonKey()
    {
        return "adminGetRich";
    }

    protected override void DoGenerateJson()
    {
    }
}
