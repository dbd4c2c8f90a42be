/*
 * Base for call-to-action commands attached to a message of the day. Subclasses parse their string
 * parameters once in ReadParams. Execute records the run with the player's MOTD manager and then
 * performs the subclass action.
 */
using System.Collections.Generic;

public abstract class AbstractCallToAction
{
	public abstract void ReadParams(List<string> parameters);
	public abstract void DoExecute();

	/*===========================================================================*/
	public void SetMOTD(MOTDInstance motd)
	{
		_motd = motd;
	}

	/*===========================================================================*/
	public void Execute()
	{
		// Without a MOTD bound through SetMOTD, nothing runs and nothing is recorded.
		// MOTDInstance.GetCTA binds it right after ReadParams.
		if (_motd != null)
		{
			GameManager.Player.MOTDManager().ExecutedMOTD(_motd.Id);
			DoExecute();
		}
	}

	protected MOTDInstance _motd;
}
