/// <summary>
/// Player change that queues a PlayerContinueEvent on the battle event manager when executed, and
/// is sent as continueMission with no data.
/// </summary>
public class MissionContinueChange : IPlayerChange
{
	protected override void DoExecute()
    {
		BattleHelper.BattleEventManager.QueueEvent (new PlayerContinueEvent ());
    }

    protected override string JsonKey()
    {
		return "continueMission";
    }

    protected override void DoGenerateJson()
    {
    }
}
