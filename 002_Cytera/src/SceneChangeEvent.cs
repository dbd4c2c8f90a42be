using Cytera.Core;

/// <summary>
/// Sent just before a scene is loaded, while the old scene's objects still exist.
/// </summary>
public class SceneChangeEvent : BaseEvent
{
    /// <summary>
    /// The scene about to be loaded.
    /// </summary>
    public readonly string LevelName;

    public SceneChangeEvent(string levelName)
    {
        LevelName = levelName;
    }

    public override bool ExecuteHandler(object obj)
    {
        return ((HandlerPackage<SceneChangeEvent>)obj).handler(this);
    }
}
