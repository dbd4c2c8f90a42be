using Cytera.Core;
using UnityEngine;

/// <summary>
/// Sent when a card is clicked, with the panel the card belongs to.
/// </summary>
public class CardClickedEvent : BaseEvent
{
    public CardClickedEvent(AnimatableUIPanel panelId, GameObject clickedCard)
    {
        PanelId = panelId;
        ClickedCard = clickedCard;
    }

    public AnimatableUIPanel PanelId { get; private set; }

    public GameObject ClickedCard { get; private set; }

    public override bool ExecuteHandler(object obj)
    {
        return ((HandlerPackage<CardClickedEvent>)obj).handler(this);
    }
}
