/*
 * Base error event holding a human-facing message and a detailed message, both stored by the
 * constructor.
 */
using Cytera.Core;
using UnityEngine;

public abstract class AbstractClientErrorEvent : BaseEvent
{
	public AbstractClientErrorEvent(string humanError, string detailedError)
	{
		this.humanError = humanError;
		this.detailedError = detailedError;
	}

	public string humanError;

	public string detailedError;
}
