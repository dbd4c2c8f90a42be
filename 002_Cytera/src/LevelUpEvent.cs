using Cytera.Core;

/// <summary>
/// Raised by LevelManager when the player's level rises; carries the new level.
/// </summary>
public class LevelUpEvent : BaseEvent
{
    private readonly int _level;

    public LevelUpEvent(int level)
    {
        _level = level;
    }

    public int Level
    {
        get { return _level; }
    }

    public override bool ExecuteHandler(object obj)
    {
        return ((HandlerPackage<LevelUpEvent>)obj).handler(this);
    }
}
