using Cytera.Core;

/// <summary>
/// Sent once a new scene is loaded and its context entered.
/// </summary>
public class AfterSceneChangeEvent : BaseEvent
{
    public readonly string LevelName;

    public AfterSceneChangeEvent(string levelName)
    {
        LevelName = levelName;
    }

    public override bool ExecuteHandler(object obj)
    {
        return ((HandlerPackage<AfterSceneChangeEvent>)obj).handler(this);
    }
}
