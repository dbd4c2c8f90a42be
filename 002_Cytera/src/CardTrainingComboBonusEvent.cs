using Cytera.Core;

/// <summary>
/// Sent for each combo of training consumables found, with the bonus it grants.
/// </summary>
public class CardTrainingComboBonusEvent : BaseEvent
{
    public CardTrainingComboBonusEvent(CardTrainingComboBonus bonus)
    {
        Bonus = bonus;
    }

    public CardTrainingComboBonus Bonus { get; private set; }

    public override bool ExecuteHandler(object obj)
    {
        return ((HandlerPackage<CardTrainingComboBonusEvent>)obj).handler(this);
    }
}
