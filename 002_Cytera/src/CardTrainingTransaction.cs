/*
 * Trains one card by spending items and soft money. The constructor queues changes in a fixed
 * order: one consume change per comparator, then the soft-money charge for the collection's total
 * cost, then the XP gain. The card and total cost are kept so the request can carry the card id
 * and the response can be logged.
 */
using Cytera.Core;

public class CardTrainingTransaction : IPlayerTransaction
{
    private int _totalCost;
    private PlayerCardInstance _cardToTrain;

    public CardTrainingTransaction(CardTrainingComparatorCollection comparatorCollection) : base()
    {
        _totalCost = comparatorCollection.TotalCost;
        // The cast yields null when the trainable is not a player card, which is rejected just
        // below.
        _cardToTrain = comparatorCollection.Trainable as PlayerCardInstance;
        if (_cardToTrain == null)
        {
            throw new System.ApplicationException("[CardTrainingTransaction] Trainable is not a valid PlayerCardInstance");
        }

        foreach(CardTrainingComparator comparator in comparatorCollection.Comparators)
        {
            IPlayerChange consumeChange = comparator.Consumable.GetConsumeChange();
            AddChange(consumeChange);
        }

        // A total cost of 300 becomes a delta of -300.
        IPlayerChange currencyCharge = CurrencyManager.CreateCurrencyChange(CurrencyType.SoftMoney, -comparatorCollection.TotalCost);
        AddChange(currencyCharge);

        // The XP applied is the collection's summed total, not a per-comparator amount.
        IPlayerChange trainingChange = comparatorCollection.Trainable.GetTrainingPerformedChange(comparatorCollection.TotalXP);
        AddChange(trainingChange);

    }

    protected override string JsonKey()
    {
        return "trainCard";
    }

    protected override void DoGenerateJson()
    {
        paramsNode["cardId"] = _cardToTrain.GetId();
    }

    public override void ExecutePostResponseAnalytics()
    {
        GameAnalytics.LogCardEvent(GameAnalytics.CARD_ACTION_TRAIN, _cardToTrain.GetPrototypeId(), _cardToTrain.GetTier().id);
        GameAnalytics.LogInAppCurrencyAction(CurrencyType.SoftMoney, -_totalCost, "durable", _cardToTrain.GetPrototypeId(), "buy_train", "card_shop");
    }
}
