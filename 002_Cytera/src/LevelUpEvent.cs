using Cytera.Core;

/// <summary>
/// Raised by LevelManager when the player's level rises.
/// </summary>
public class LevelUpEvent : BaseEvent
{
    public LevelUpEvent(int level)
    {
    }

    public override bool ExecuteHandler(object obj)
    {
        return ((HandlerPackage<LevelUpEvent>)obj).handler(this);
    }
}
