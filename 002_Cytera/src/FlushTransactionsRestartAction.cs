/*
 * Restart step declared dependent on the connection-test action. It calls ClearAll on the
 * transaction manager, then runs a coroutine on the coroutine service that waits 0.1 seconds
 * before CompleteAction marks the step done.
 */
using System.Collections;
using UnityEngine;
using Cytera.Core;

public class FlushTransactionsRestartAction : GameInitAction
{
	public const string ACTION_ID = "RESTART_ACTION_FLUSH_TRANSACTIONS";

	public FlushTransactionsRestartAction()
	{
		AddDependency(TestConnectionRestartAction.ACTION_ID);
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
		GameManager.TransactionManager.ClearAll();
		
		ServiceLocator.GetService<ICoroutineService>().ProcessWork(WaitThenComplete());		
	}

	private IEnumerator WaitThenComplete()
	{
		yield return new WaitForSeconds(0.1f);
		CompleteAction();
	}
}
