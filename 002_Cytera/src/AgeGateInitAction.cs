/// <summary>
/// Shows the age-gate dialog only when the EnabledAgeGate property reads exactly 1, passing
/// CompleteAction as its callback so completion waits on the dialog; any other value completes
/// immediately.
/// </summary>
public class AgeGateInitAction : GameInitAction
{
    public const string ACTION_ID = "INIT_ACTION_AGE_GATE";
    public AgeGateInitAction()
	{
        AddDependency(ProcessLocalizationInitAction.ACTION_ID);
		AddDependency(ProcessWorldInitAction.ACTION_ID);
	}

    public override string ActionId { get { return ACTION_ID; } }

    public override void Execute()
    {
		if(GameManager.DataManager.GetPropAsInt( "EnabledAgeGate", false) == 1)
        {
            DeviceProfileManager.TestAgeGateDialog(CompleteAction);
        }
        else
        {
            CompleteAction();
        }
        
    }


}
