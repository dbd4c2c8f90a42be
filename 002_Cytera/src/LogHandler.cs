/*
 * Defines two events that carry a text string and pass themselves to a handler package of their
 * own event type, returning the handler's result.
 */
using Cytera.Core;

public class OnboardingTextEvent : BaseEvent
{
	private string text;

	public string Text => text;

	public OnboardingTextEvent(string text)
	{
		this.text = text;
	}

	public override bool ExecuteHandler(object obj)
	{
		// A package built for another event type fails this cast and throws.
		return ((HandlerPackage<OnboardingTextEvent>)obj).handler(this);
	}
}
public class ScreenInstructionEvent : BaseEvent
{
	private string text;

	public ScreenInstructionEvent(string text)
	{
		this.text = text;
	}

	public string GetText()
	{
		return text;
	}

	public override bool ExecuteHandler(object obj)
	{
		return ((HandlerPackage<ScreenInstructionEvent>)obj).handler(this);
	}
}
