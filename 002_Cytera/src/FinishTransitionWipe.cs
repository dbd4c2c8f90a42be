/// <summary>
/// Completes immediately and sets the static WipeHandler.start flag to true.
/// </summary>
public class FinishTransitionWipe : AbstractInstruction
{
    public FinishTransitionWipe()
    {
    }

    public override void Execute()
    {
        state = ActivityScriptSequencer.SequenceState.COMPLETED;
        WipeHandler.start = true;
    }

}
