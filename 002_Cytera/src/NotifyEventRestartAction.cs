/*
 * Restart step with no dependencies. It queues a RestartClientEvent on the event manager, then
 * reports completion 0.1 seconds later through a coroutine on the coroutine service.
 */
using System.Collections;
using UnityEngine;
using Cytera.Core;

public class NotifyEventRestartAction : GameInitAction
{
	public const string ACTION_ID = "RESTART_ACTION_NOTIFY_EVENT";

	public NotifyEventRestartAction() : base()
	{
	}

	public override string ActionId
	{
		get
		{
			return ACTION_ID;
		}
	}
	
	public override void Execute()
	{
		GameManager.EventManager.QueueEvent(new RestartClientEvent());

		ServiceLocator.GetService<ICoroutineService>().ProcessWork(WaitThenComplete());
	}
	
	private IEnumerator WaitThenComplete()
	{
		yield return new WaitForSeconds(0.1f);
		CompleteAction();
	}
}
