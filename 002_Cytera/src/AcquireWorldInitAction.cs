/// <summary>
/// Init step inheriting CommonAcquireWorldAction behaviour, declaring start-game as its only
/// dependency.
/// </summary>
public class AcquireWorldInitAction : CommonAcquireWorldAction
{
    public const string ACTION_ID = "INIT_ACTION_ACQUIRE_WORLD";
    public AcquireWorldInitAction()
    {
 
        AddDependency(StartGameInitAction.ACTION_ID);
    }

    public override string ActionId
    {
        get { return ACTION_ID; }
    }
}
