using Cytera.Core;

/// <summary>
/// Sent when training raises a card's level; DiffTarget is the card's data from before the XP was
/// added.
/// </summary>
public class CardLevelUpEvent : BaseEvent
{
    public CardLevelUpEvent(PlayerCardInstance cardInstance, CardData diffTarget)
    {
        CardInstance = cardInstance;
        DiffTarget = diffTarget;
    }

    public PlayerCardInstance CardInstance { get; private set; }

    public CardData DiffTarget { get; private set; }

    public override bool ExecuteHandler(object obj)
    {
        return ((HandlerPackage<CardLevelUpEvent>)obj).handler(this);
    }
}
