/// <summary>
/// Initializes the dialog manager once services are set up and completes synchronously. Cancelling
/// runs the base cancellation first and then asks the dialog manager to clean up its dialogs.
/// </summary>
public class InitializeDialogsInitAction : GameInitAction
{
    public const string ACTION_ID = "INIT_ACTION_INITIALIZE_DIALOGS";


    public InitializeDialogsInitAction()
    {
		AddDependency(SetupServicesInitAction.ACTION_ID);
    }

    public override bool ReportTiming { get { return false; } }

    public override string ActionId
    {
        get { return ACTION_ID; }
    }

    public override void Execute()
    {
        GameManager.DialogManager.Init();
        CompleteAction();
    }

    public override void CancelAction()
    {
        base.CancelAction();
        GameManager.DialogManager.CleanupDialogs();
    }

}
