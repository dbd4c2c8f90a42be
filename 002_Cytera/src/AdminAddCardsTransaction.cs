/*
 * Admin transaction that grants each card prototype in the list by queuing one AddCardChange per
 * entry, and marks itself to run immediately.
 */
using System.Collections.Generic;
using JsonFx.Json;

public class AdminAddCardsTransaction : IPlayerTransaction
{
    public AdminAddCardsTransaction(List<CardPrototype> cardList) : base(false)
    {
        _immediate = true;
        // An empty list yields a transaction with no changes, and a prototype listed twice grants
        // two cards.
        foreach (CardPrototype card in cardList)
        {
            AddCardChange addCardChange = new AddCardChange();
            addCardChange.SetCard(card);
            this.AddChange(addCardChange);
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
