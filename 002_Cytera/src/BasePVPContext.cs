/*
 * Base for PVP scene contexts that load MainScene and resolve their scene manager to the
 * PVPSceneManager singleton.
 */
using Cytera.Valrevex.Common;

public abstract class BasePVPContext : SceneContext
{
	public override string SceneName
	{
		get { return "MainScene"; }
	}

	public override ISceneManager SceneManager
	{
		get { return PVPSceneManager.Instance; }
	}

	protected PVPSceneManager sceneMgr
	{
		get { return PVPSceneManager.Instance; }
	}
}
