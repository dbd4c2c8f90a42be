/*
 * Shared base for store scene states: it keeps the store type given at construction and routes
 * every store state to MainScene and the store scene manager singleton.
 */
using UnityEngine;

public abstract class BaseStoreState : SceneContext
{
	protected StoreType _storeType;

	public BaseStoreState( StoreType storeType)
	{
		_storeType = storeType;
	}

	public override string SceneName {
		get {
			return "MainScene";
		}
	}

	public override ISceneManager SceneManager {
		get {
			return StoreSceneManager.Instance;
		}
	}

	protected StoreSceneManager sceneMgr{
		get {
			return StoreSceneManager.Instance;
		}
	}
}
