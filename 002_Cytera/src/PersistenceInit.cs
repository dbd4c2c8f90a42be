/*
 * Startup steps for connection, game start, world data and player data. The asynchronous steps
 * pass a callback to the connection, persistence or friend manager and call CompleteAction when it
 * fires. The synchronous steps complete only when their processing or acquire call returns true,
 * so a false result leaves the action unfinished here.
 */
using UnityEngine;
using Cytera.Core;

public abstract class CommonTestConnectionAction : GameInitAction
{
	protected CommonTestConnectionAction() 
		:base()
	{
	}

	public override void Execute()
	{
		// Resetting before the test clears any state from an earlier attempt.
		GameManager.ConnectionManager.Reset();	
		GameManager.ConnectionManager.TestConnection(new PersistenceCallback(this.ConnectionValidated), false);
	}

	private void ConnectionValidated()
	{
		CompleteAction();
	}

	public override void CancelAction()
	{
		// Cancelling also resets the connection manager, so a test in progress is not left holding
		// state.
		base.CancelAction();

		GameManager.ConnectionManager.Reset();
	}
}

public abstract class CommonStartGameAction : GameInitAction
{
	protected CommonStartGameAction() 
		:base()
	{
	}

	public override void Execute()
	{
		ServiceLocator.GetService<IPersistenceService>(true).StartGame(new PersistenceCallback(OnStartGameComplete));
	}

	private void OnStartGameComplete()
	{
		CompleteAction();
	}
}

public abstract class CommonAcquireWorldAction : GameInitAction
{
	protected CommonAcquireWorldAction() 
		:base()
	{
	}

	public override void Execute()
	{
		ServiceLocator.GetService<IPersistenceService>(true).GetWorld(new PersistenceCallback(OnWorldAcquired));
	}

	private void OnWorldAcquired()
	{
		CompleteAction();
	}
}

public abstract class CommonProcessWorldAction : GameInitAction
{
	protected CommonProcessWorldAction() 
		:base()
	{
	}

	public override void Execute()
	{
		// A false return leaves the step incomplete; nothing else here finishes it.
		if(GameManager.DataManager.ProcessData())
		{
			CompleteAction();
		}
	}
}

public abstract class CommonAcquirePlayerAction : GameInitAction
{
	protected CommonAcquirePlayerAction() 
		:base()
	{
	}

	public override void Execute()
	{
		if(GameManager.Player.AcquireData())
		{
			CompleteAction();
		}
	}
}

public abstract class CommonAcquireWanderersAction : GameInitAction
{
	protected CommonAcquireWanderersAction() 
		:base()
	{
	}

	public override void Execute()
	{
		// CompleteAction itself is the callback, so the step ends when the wanderer check reports
		// back.
		GameManager.Player.FriendManager().CheckWanderers(new PersistenceCallback(CompleteAction), null);
	}
}

public abstract class CommonProcessPlayerAction : GameInitAction
{
	protected CommonProcessPlayerAction() 
		:base()
	{
	}

	public override void Execute()
	{
		GameManager.Player.ProcessData();
		CompleteAction();
	}
}
