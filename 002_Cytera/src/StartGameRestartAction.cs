/*
 * Restart variant of the shared start-game action, depending on AuthenticationRestartAction.
 */
using Cytera.Core;

public class StartGameRestartAction : CommonStartGameAction
{
	public const string ACTION_ID = "RESTART_ACTION_START_GAME";

	public StartGameRestartAction() : base()
	{
		AddDependency(AuthenticationRestartAction.ACTION_ID);
	}

	public override string ActionId
	{
		get
		{
			return ACTION_ID;
		}
	}
}
