using Cytera.Core;
using UnityEngine;

/// <summary>
/// Sent when a card is pressed and held, with the panel the card belongs to.
/// </summary>
public class CardHoldEvent : BaseEvent
{
    public CardHoldEvent(AnimatableUIPanel panelId, GameObject targetCard)
    {
        PanelId = panelId;
        TargetCard = targetCard;
    }

    public AnimatableUIPanel PanelId { get; private set; }

    public GameObject TargetCard { get; private set; }

    public override bool ExecuteHandler(object obj)
    {
        return ((HandlerPackage<CardHoldEvent>)obj).handler(this);
    }
}
