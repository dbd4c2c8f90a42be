/// <summary>
/// Change that trains one card by a fixed XP amount and sends the card id and that same amount
/// under trainCard.
/// </summary>
public class TrainingCardChange : IPlayerChange
{
    private PlayerCardInstance _cardInst;
    private int _xp;

    public TrainingCardChange (PlayerCardInstance cardInstance, int xp)
    {
        _cardInst = cardInstance;
        _xp = xp;
    }

    protected override void DoExecute()
    {
        // AdminPromoteAllCardsTransaction passes 9999999 here for every owned card.
        _cardInst.Train(_xp);
    }

    protected override string JsonKey()
    {
        return "trainCard";
    }

    protected override void DoGenerateJson()
    {
        dataNode["cardId"] = _cardInst.GetId();
        dataNode["xp"] = _xp;
    }
}
