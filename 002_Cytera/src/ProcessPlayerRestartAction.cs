/*
 * Restart variant of the shared player-processing action. It depends on both the acquired-player
 * and the processed-world restart steps.
 */
using Cytera.Core;

public class ProcessPlayerRestartAction : CommonProcessPlayerAction
{
	public const string ACTION_ID = "RESTART_ACTION_PROCESS_PLAYER";

	public ProcessPlayerRestartAction() : base()
	{
		AddDependency(AcquirePlayerRestartAction.ACTION_ID);
		AddDependency(ProcessWorldRestartAction.ACTION_ID);
	}

	public override string ActionId
	{
		get
		{
			return ACTION_ID;
		}
	}
}
