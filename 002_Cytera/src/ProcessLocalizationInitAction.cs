/// <summary>
/// Localization processing step inheriting CommonProcessLocalizationAction; it depends on both the
/// acquired localization and the acquired font.
/// </summary>
public class ProcessLocalizationInitAction : CommonProcessLocalizationAction
{
    public const string ACTION_ID = "INIT_ACTION_PROCESS_LOCALIZATION";
    public ProcessLocalizationInitAction()
    {
        AddDependency(AcquireLocalizationInitAction.ACTION_ID);
        AddDependency(AcquireFontInitAction.ACTION_ID);
    }

    public override string ActionId
    {
        get { return ACTION_ID; }
    }
}
