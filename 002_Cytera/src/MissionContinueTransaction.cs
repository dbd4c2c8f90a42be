/*
 * Buys a mission continue with gems. The constructor queues the continue change and then a gem
 * charge of the given cost. The request carries the mission id. After the response, the continue
 * and its spend are logged against the player's current mission, when one is set.
 */
using Cytera.Core;

public class MissionContinueTransaction : IPlayerTransaction
{
    private int _gemCost;
    private MissionOperationInstance _missionOperation;

    public MissionContinueTransaction(int gemCost, MissionOperationInstance missionOperation) : base()
    {
        _gemCost = gemCost;
        _immediate = true;
        _loadingSpinner = true;
        _missionOperation = missionOperation;

        AddChange(new MissionContinueChange());
        // A gem cost of 10 becomes a hard-money delta of -10.
        AddChange(CurrencyManager.CreateCurrencyChange(CurrencyType.HardMoney, -gemCost));
    }

    public override void ExecutePostResponseAnalytics()
    {
        // Without a current mission, nothing is logged.
        if (GameManager.Player.MissionManager().CurrentMission != null)
        {
            GameAnalytics.LogMissionEvent(GameAnalytics.MISSION_ACTION_CONTINUE, GameManager.Player.MissionManager().CurrentMission.Id, _missionOperation.GetDifficultySelected());
            // The logged id comes from the current mission, not the operation passed in.
            GameAnalytics.LogInAppCurrencyAction(CurrencyType.HardMoney, -_gemCost, "durable", GameManager.Player.MissionManager().CurrentMission.Id, "buy_continue", "mission");
        }
    }

    protected override string JsonKey()
    {
        return "missionContinue";
    }

    protected override void DoGenerateJson()
    {
        paramsNode["missionOperation"] = _missionOperation.Id;
    }
}
