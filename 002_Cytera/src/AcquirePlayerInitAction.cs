/// <summary>
/// Init step inheriting its player work from CommonAcquirePlayerAction; it depends only on
/// start-game and turns timing reporting off.
/// </summary>
public class AcquirePlayerInitAction : CommonAcquirePlayerAction
{
    public const string ACTION_ID = "INIT_ACTION_ACQUIRE_PLAYER";
    public AcquirePlayerInitAction()
    {
        AddDependency(StartGameInitAction.ACTION_ID);
    }

    public override bool ReportTiming { get { return false; } }

    public override string ActionId
    {
        get { return ACTION_ID; }
    }
}
