/*
 * Runs queued post-init actions one per tick after a PostInitEvent, then destroys its own game
 * object. HandlePostInit appends the energy-refresh and connection-polling actions and turns
 * ticking on. Update calls ProcessQueue once per POST_INIT_INTERVAL_SECS, and the first tick that
 * finds the queue empty logs completion and destroys the object.
 */
using System.Collections.Generic;
using UnityEngine;
using Cytera.Core;

public class PostInitManager : MonoBehaviour
{
	private float _lastTickTime = 0.0f;
	private bool _active = false;
	private List<AbstractPostInitAction> _initQueue = new List<AbstractPostInitAction>();
	
	private void Start()
	{
		GameManager.AddListener<PostInitEvent>(HandlePostInit);
	}
	
	private void OnDestroy()
	{
		GameManager.DetachListener<PostInitEvent>(HandlePostInit);
	}
	
	private void Update()
	{
		// With the -1 fallback the elapsed-time test always passes, so one action runs per frame.
		// With a 2-second interval, the two queued actions run about 2 seconds apart, and the
		// object is destroyed on the tick after that.
		if (_active && Time.time - _lastTickTime >= Configure.GetFloat("POST_INIT_INTERVAL_SECS", -1.0f))
		{
            _lastTickTime = Time.time;

			ProcessQueue();
		}
	}
	
	private void ProcessQueue()
	{
		if (_initQueue.Count == 0)
		{
			GameLog.Log("[PostInit] PostInit complete, destroying PostInitManager", "DEFAULT");
			_active = false;
			Destroy(gameObject);
			return;
		}
		
		AbstractPostInitAction action = _initQueue[0];
		_initQueue.RemoveAt(0);
		
		action.Execute();
	}
	
	public bool HandlePostInit(PostInitEvent evt)
	{
		_initQueue.Add(new ActivatePlayerFunctionsPostInitAction());
		_initQueue.Add(new StartConnectionPollingPostInitAction());
		_active = true;
		return false;
	}
	
}

public abstract class AbstractPostInitAction
{
	public abstract void Execute();
}

public class ActivatePlayerFunctionsPostInitAction : AbstractPostInitAction
{
	public override void Execute()
	{
		GameManager.Player.EnergyManager().ActivateRefresh();
	}
}

public class StartConnectionPollingPostInitAction : AbstractPostInitAction
{
	public override void Execute()
	{
		if (Configure.GetBool("NETWORK_MODE", false) || Configure.GetBool("FORCE_CONNECTION_TEST", false))
		{
			GameManager.ConnectionManager.StartPolling();
		}
	}
}
