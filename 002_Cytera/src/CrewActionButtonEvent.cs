using UnityEngine;
using Cytera.Core;

/// <summary>
/// Sent when a crew frame command button is clicked (CrewActionButton)
/// </summary>
public class CrewActionButtonEvent : BaseEvent
{
	private CrewActionButton _actionButton;

	public CrewActionButtonEvent(CrewActionButton actionButton)
	{
		_actionButton = actionButton;
	}

	public CrewActionButton ActionButton
	{
		get
		{
			return _actionButton;
		}
	}

	/// <summary>
	/// obj must be a HandlerPackage&lt;CrewActionButtonEvent&gt;, otherwise the cast throws. The
	/// handler's result is returned unchanged.
	/// </summary>
	public override bool ExecuteHandler (object obj)
	{
		return ((HandlerPackage<CrewActionButtonEvent>)obj).handler(this);
	}
}
