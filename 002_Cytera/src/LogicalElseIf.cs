/// <summary>
/// Else-if marker whose Execute only completes; the owning LogicalIf evaluates its condition
/// through EvalLogic.
/// </summary>
public class LogicalElseIf : LogicalIf
{
    public LogicalElseIf(ScriptCommand.LogicType logicType, ScriptCommand command) : base(logicType, command)
    {
    }

    public override void Execute()
    {
        state = ActivityScriptSequencer.SequenceState.COMPLETED;
    }
}
