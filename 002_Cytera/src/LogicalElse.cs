/// <summary>
/// Else-branch marker linked by LogicalIf; executing it only completes it.
/// </summary>
public class LogicalElse : AbstractInstruction
{
    public LogicalElse()
    {
    }

    public override void Execute()
    {
        state = ActivityScriptSequencer.SequenceState.COMPLETED;
    }
}
