using UnityEngine;

/// <summary>
/// Sent when card is clicked in crew frame (card collection view)
/// </summary>
public class CrewCardButtonEvent : Cytera.Core.BaseEvent
{
	public CrewCardButtonEvent(string cardType, int panelId, string cardId)
	{
		CardType = cardType;
		PanelId = panelId;
		CardId = cardId;
	}

	public string CardType
	{
		get;
		set;
	}

	public int PanelId
	{
		get;
		set;
	}

	public string CardId
	{
		get;
		set;
	}

    /// <summary>
    /// obj must be a HandlerPackage&lt;CrewCardButtonEvent&gt;, otherwise the cast throws. The
    /// handler's result is returned unchanged.
    /// </summary>
    public override bool ExecuteHandler (object obj)
	{
		return ((Cytera.Core.HandlerPackage<CrewCardButtonEvent>)obj).handler(this);
	}

}
