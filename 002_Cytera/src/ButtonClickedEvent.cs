using Cytera.Core;

/// <summary>
/// Sent when a HUD button is clicked, with the panel it belongs to and the button object's name.
/// </summary>
public class ButtonClickedEvent : BaseEvent
{
    public ButtonClickedEvent(AnimatableUIPanel panelId, string buttonName)
    {
        PanelId = panelId;
        ButtonName = buttonName;
    }

    public AnimatableUIPanel PanelId { get; private set; }

    public string ButtonName { get; private set; }

    public override bool ExecuteHandler(object obj)
    {
        return ((HandlerPackage<ButtonClickedEvent>)obj).handler(this);
    }
}
