/*
 * Startup steps that run the initial preload as coroutine work and that rebuild the resource
 * service component on the services node, finishing each when its completion callback fires.
 */
using UnityEngine;
using Cytera.Core;

public abstract class CommonPreloaderInitAction : GameInitAction
{
	protected CommonPreloaderInitAction() 
		:base()
	{
	}

	public override void Execute()
	{
		GameManager.PreloadManager.Reset();
		ServiceLocator.GetService<ICoroutineService>(true).ProcessWork(PreloadManager.InitialPreload(new PreloadManager.PreloadComplete(CompleteAction)));
	}
}

public abstract class CommonResourceServiceAction : GameInitAction
{
	protected CommonResourceServiceAction()
		:base()
	{
	}

	public override void Execute()
	{
		// A service from an earlier run is unregistered, its resource root is cleaned up, the
		// component is destroyed and the prefab cache is reset before the replacement is added.
		ASyncResourceService previous = GameManager.ServicesNode.GetComponent<ASyncResourceService>();

		if(previous != null)
		{
			ServiceLocator.Unregister<IResourceService>();
			if(previous.GetResourceRoot() != null)
			{
				previous.GetResourceRoot().Cleanup(true, true);
			}
			Object.Destroy(previous);

			GameManager.PowerPrefabCache.Reset();
		}
		ASyncResourceService newResourceService = GameManager.ServicesNode.AddComponent<ASyncResourceService>();

		// Registered before initialization, so IResourceService lookups from here on resolve to
		// the new component.
		ServiceLocator.Register<IResourceService>(newResourceService);

		SWResourceServiceUtil.InitResourceService(newResourceService, new OnCompleteDelegate(HandleResourcesComplete));
	}

	private void HandleResourcesComplete()
	{
		CompleteAction();
	}

}
