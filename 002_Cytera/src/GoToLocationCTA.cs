/*
 * Call-to-action that opens the mission world select screen for a location id given as its first
 * parameter.
 */
using System.Collections.Generic;

public class GoToLocationCTA : AbstractCallToAction
{
	public override void ReadParams(List<string> parameters)
	{
		Assert.Test(parameters != null, "Assert Failed");
		Assert.Test(parameters.Count >= 1, "Assert Failed");

		_locationId = parameters[0];
	}

	public override void DoExecute()
	{
		MissionLocationInstance location = GameManager.Player.MissionManager().FindLocation(_locationId);

		// An id that the mission manager can't resolve does nothing.
		if (location != null)
		{
			MissionWorldSelectContext context = new MissionWorldSelectContext(location);
			GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(context, true));
		}
	}

	private string _locationId;
}
