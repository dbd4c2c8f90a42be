/// <summary>
/// End-of-block marker that completes on execution; LogicalIf skips ranges up to it.
/// </summary>
public class LogicalEndIf : AbstractInstruction
{
    public LogicalEndIf()
    {
    }

    public override void Execute()
    {
        state = ActivityScriptSequencer.SequenceState.COMPLETED;
    }
}
