/// <summary>
/// Queues a one-shot screen text event chosen by style and completes in the same step.
/// </summary>
public class FlyText : AbstractInstruction
{
    public enum Style
    {
        BONUS,
        INSTRUCT,
        ONBOARDING,
        HELPER
    }

    public FlyText(string textKey, Style style = Style.BONUS)
    {
        this.textKey = textKey;
        this.style = style;
    }

    public override void Execute()
    {
        // HELPER matches no branch, so it queues nothing but still completes.
        if (style == Style.BONUS)
        {
            GameManager.EventManager.QueueEvent(new FullScreenTextEvent(textKey, style));
        }
        else if(style == Style.INSTRUCT)
        {
            GameManager.EventManager.QueueEvent(new ScreenInstructionEvent(textKey));
        }
        else if(style == Style.ONBOARDING)
        {
            GameManager.EventManager.QueueEvent(new OnboardingTextEvent(textKey));
        }
        state = ActivityScriptSequencer.SequenceState.COMPLETED;
    }

    private string textKey;
    private Style style;
}
