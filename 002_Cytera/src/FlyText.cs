/// <summary>
/// Picks one of three queued events by style (full screen, screen instruction or onboarding) and
/// passes the text key to it. It completes immediately and does not wait for any display. A style
/// outside the four enum values queues nothing but still completes.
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
        // BONUS and HELPER both go to the full screen text, which picks its prefab by style.
        if (style == Style.BONUS || style == Style.HELPER)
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
