/// <summary>
/// Initializes the age-gate manager after world processing and the age-gate dialog; the Burstly,
/// Facebook, library and Game Center steps depend on it.
/// </summary>
public class InitializeAgeGateManagerAction : GameInitAction
{
    public const string ACTION_ID = "INIT_ACTION_INITIALIZE_AGE_GATE";
    public InitializeAgeGateManagerAction()
    {

        AddDependency(ProcessWorldInitAction.ACTION_ID);
        AddDependency(AgeGateInitAction.ACTION_ID);
    }

    public override string ActionId
    {
        get { return ACTION_ID; }
    }

    public override void Execute()
    {
        GameManager.AgeGateManager.Init();
        CompleteAction();
    }
}
