/*
 * Call-to-action that takes no parameters and, when run, queues a UI state change to the PvP main
 * screen.
 */
using System.Collections.Generic;

public class GoToArenaCTA : AbstractCallToAction
{
	public override void ReadParams(List<string> parameters)
	{

	}

	public override void DoExecute()
	{
		GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new PVPMainState(), false));
	}
}
