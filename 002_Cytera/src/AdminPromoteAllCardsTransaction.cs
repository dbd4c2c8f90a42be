/*
 * Admin transaction that trains every card in the player's inventory with 9999999 XP, queuing one
 * TrainingCardChange per card from the card list as it stands at construction.
 */
using System.Collections.Generic;

public class AdminPromoteAllCardsTransaction : IPlayerTransaction
{
    public AdminPromoteAllCardsTransaction() : base(false)
    {
        _immediate = true;
        List<PlayerCardInstance> cards = GameManager.Player.InventoryManager().GetCards();
        // An empty inventory gives a transaction with no changes.
        foreach (PlayerCardInstance inst in cards)
        {
            TrainingCardChange change = new TrainingCardChange(inst, 9999999);
            AddChange(change);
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
