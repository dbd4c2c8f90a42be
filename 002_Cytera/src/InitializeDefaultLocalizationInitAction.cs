/// <summary>
/// Default-localization step inheriting its work from CommonInitializeDefaultLocalizationAction; it
/// declares no dependencies, turns timing reporting off, and SetupServicesInitAction depends on it.
/// </summary>
public class InitializeDefaultLocalizationInitAction : CommonInitializeDefaultLocalizationAction
{
    public const string ACTION_ID = "INIT_ACTION_INITIALIZE_DEFAULT_LOCALIZATION";

	public InitializeDefaultLocalizationInitAction()
	{
	}

    public override bool ReportTiming { get { return false; } }

    public override string ActionId
    {
        get { return ACTION_ID; }
    }
}
