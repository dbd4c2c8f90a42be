/// <summary>
/// Post-init action whose Execute initializes the player's MOTD manager.
/// </summary>
public class ProcessMOTDPostInitAction : AbstractPostInitAction
{

	public ProcessMOTDPostInitAction()
	{
	}

	public override void Execute()
	{
		MOTDManager motdmanager = GameManager.Player.MOTDManager();
		motdmanager.Init();

	}
}
