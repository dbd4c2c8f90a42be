/*
 * Restart variant of the shared preloader action, depending on the resource-service restart step.
 */
using Cytera.Core;

public class PreloaderRestartAction : CommonPreloaderInitAction
{
	public const string ACTION_ID = "RESTART_PRELOADER_ACTION";

	public PreloaderRestartAction() : base()
	{
		AddDependency(InitializeResourceServiceRestartAction.ACTION_ID);
	}

	public override string ActionId
	{
		get
		{
			return ACTION_ID;
		}
	}
}
