/// <summary>
/// Restart variant of the shared localization-processing action, depending on
/// AcquireLocalizationRestartAction. PauseCompleteRestartAction depends on it.
/// </summary>
public class ProcessLocalizationRestartAction : CommonProcessLocalizationAction
{
	public const string ACTION_ID = "RESTART_ACTION_PROCESS_LOCALIZATION";

	public ProcessLocalizationRestartAction() : base()
	{
		AddDependency(AcquireLocalizationRestartAction.ACTION_ID);
	}

	public override string ActionId
	{
		get
		{
			return ACTION_ID;
		}
	}
}
