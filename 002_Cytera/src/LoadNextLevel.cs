/// <summary>
/// Completes immediately and asks the given LoadedLevelScript to load the next level.
/// </summary>
public class LoadNextLevel : AbstractInstruction
{
    private LoadedLevelScript _script;

    public LoadNextLevel(LoadedLevelScript script)
    {
        _script = script;
    }

    public override void Execute()
    {
        state = ActivityScriptSequencer.SequenceState.COMPLETED;
        _script.LoadNextLevel();
    }
}
