/*
 * Event carrying an authorised flag; ExecuteHandler casts the package to its typed form and
 * returns what that handler returns for this event.
 */
using Cytera.Core;
using UnityEngine;

public class GameCenterAuthorisedEvent : BaseEvent
{
	bool _authorized;

	public GameCenterAuthorisedEvent(bool authorised)
	{
		_authorized = authorised;
	}

	public override bool ExecuteHandler (object obj)
	{
		return ((HandlerPackage<GameCenterAuthorisedEvent>)obj).handler(this);
	}

	public bool GetAuthorized()
	{
		return _authorized;
	}
}
