/// <summary>
/// Change that removes one card instance from the inventory and reports the card's id as cardId.
/// </summary>
public class RemoveCardChange : IPlayerChange
{
    private PlayerCardInstance _cardInst;

    public RemoveCardChange (PlayerCardInstance cardInstance)
    {
        _cardInst = cardInstance;
    }

    protected override void DoExecute()
    {
        GameManager.Player.InventoryManager().RemoveCard(_cardInst);
        // Runs after the removal, so the squad check works on the inventory without this card.
        GameManager.Player.SquadManager().EvaluateAllSquads();
    }

    protected override string JsonKey()
    {
        return "removeCard";
    }

    protected override void DoGenerateJson()
    {
        dataNode["cardId"] = _cardInst.GetId();
    }
}
