using Cytera.Core;

/// <summary>
/// Sent when the font of a face changes, so labels of that face take it.
/// </summary>
public class UpdateFontsEvent : BaseEvent
{
    public readonly FontManager.Face face;

    public UpdateFontsEvent(FontManager.Face face)
    {
        this.face = face;
    }

    public override bool ExecuteHandler(object obj)
    {
        return ((HandlerPackage<UpdateFontsEvent>)obj).handler(this);
    }
}
