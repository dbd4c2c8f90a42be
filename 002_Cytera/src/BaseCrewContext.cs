/// <summary>
/// Base for crew contexts that do not use the tab buttons: each subclass runs in MainScene under
/// CrewSceneManager and plays MenuMusic. By default it leaves the back button unhandled by
/// returning false.
/// </summary>
public abstract class BaseCrewContext : SceneContext
{
    public override string SceneName
    {
        get
        {
            return "MainScene";
        }
    }

    public override ISceneManager SceneManager
    {
        get
        {
            return CrewSceneManager.Instance;
        }
    }

    public override bool HandleBackButton()
    {
        return false;
    }

    public override string GetSceneMusic()
    {
        return "MenuMusic";
    }
}
