/// <summary>
/// Restart variant of the shared default-localization action. It is listed as depending on
/// ClearDataRestartAction, has ReportTiming switched off, and adds no work of its own.
/// </summary>
public class InitializeDefaultLocalizationRestartAction : CommonInitializeDefaultLocalizationAction
{
	public const string ACTION_ID = "RESTART_ACTION_INITIALIZE_DEFAULT_LOCALIZATION";

	public InitializeDefaultLocalizationRestartAction() : base()
	{
		AddDependency(ClearDataRestartAction.ACTION_ID);
	}

	public override bool ReportTiming
	{
		get
		{
			return false;
		}
	}

	public override string ActionId
	{
		get
		{
			return ACTION_ID;
		}
	}
}
