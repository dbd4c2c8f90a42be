/*
 * Restart variant of the shared world-processing action, depending on AcquireWorldRestartAction.
 * Several later restart steps depend on it.
 */
using Cytera.Core;

public class ProcessWorldRestartAction : CommonProcessWorldAction
{
	public const string ACTION_ID = "RESTART_ACTION_PROCESS_WORLD";

	public ProcessWorldRestartAction() : base()
	{
		AddDependency(AcquireWorldRestartAction.ACTION_ID);
	}

	public override string ActionId
	{
		get
		{
			return ACTION_ID;
		}
	}
}
