/*
 * Supplies the scene name and scene manager that derived leaderboard contexts inherit by default.
 */
using Cytera.Valrevex.Common;

public abstract class BaseLeaderboardContext : SceneContext
{
    override public string SceneName
    {
        get { return "MainScene"; }
    }

    override public ISceneManager SceneManager
    {
        get { return LeaderboardSceneManager.Instance;}
    }

}
