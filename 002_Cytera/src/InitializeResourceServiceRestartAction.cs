/*
 * Restart variant of the shared resource-service action, depending on the processed-world step.
 * PreloaderRestartAction in turn depends on this one.
 */
using Cytera.Core;

public class InitializeResourceServiceRestartAction : CommonResourceServiceAction
{
	public const string ACTION_ID = "RESTART_ACTION_INIT_RESOURCE_SERVICE";

	public InitializeResourceServiceRestartAction() : base()
	{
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
