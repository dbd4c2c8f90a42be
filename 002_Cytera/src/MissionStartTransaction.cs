/*
 * Starts a mission. The constructor marks it immediate with a spinner and creates the rewards
 * record from the mission's id, mastery level and selected difficulty. It queues the
 * current-mission update, then energy deduction if configured for start, then helper use if a
 * helper is set. Without network mode, rewards are filled from the mission prototype at once;
 * otherwise they are filled from the server reply. After the response, the start is logged and
 * each player card in the main squad is logged as used.
 */
using SimpleJSON;
using Cytera.Core;

public class MissionStartTransaction : IPlayerTransaction
{
    private MissionOperationInstance _missionOperation;
    private MissionRewards _missionRewards;

    public MissionStartTransaction(MissionOperationInstance missionOperation) : base()
    {
        _immediate = true;
        _loadingSpinner = true;
        _missionOperation = missionOperation;

        _missionRewards = new MissionRewards(missionOperation.Id, missionOperation.GetMasteryLevel(), missionOperation.GetDifficultySelected());

        IMissionHelper helper = missionOperation.GetHelper();

        BaseCardInstance card = null;
        if (helper != null)
        {
            // The helper card is fetched before any change is built, so the same card goes into
            // UseMissionHelperChange.
            card = helper.GetHelperCard(false);
        }
        AddChange(new UpdateCurrentMissionChange(missionOperation));
        // Energy is taken here when the property is missing or equals 1;
        // MissionCompleteTransaction covers the other values.
        if (!GameManager.DataManager.HasProp("MissionDeductEnergyOnStart") || GameManager.DataManager.GetPropAsInt("MissionDeductEnergyOnStart", true) == 1)
        {
            AddChange(new ModifyEnergyChange(missionOperation));
        }
        if (helper != null)
        {
            AddChange(new UseMissionHelperChange(helper, card));
        }

        if (!Configure.GetBool("NETWORK_MODE", false))
            _missionRewards.ProcessMissionPrototype(_missionOperation.Prototype);
    }

    protected override void DoProcessServerResponse(JSONNode data)
    {
        // Runs before post-response analytics and OnServerComplete, so Rewards is filled by the
        // time listeners read it.
        _missionRewards.ProcessJson(data);
    }

    public MissionOperationInstance MissionOperation
    {
        get { return _missionOperation; }
    }

    public MissionRewards Rewards
    {
        get { return _missionRewards; }
    }

    public override void ExecutePostResponseAnalytics()
    {
        GameAnalytics.LogMissionEvent(GameAnalytics.MISSION_ACTION_START, MissionOperation.Id, _missionOperation.GetDifficultySelected());

        BaseCardInstance[] mainCards = GameManager.Player.SquadManager().GetMainSquad().GetCards();
        // Cards in special chapters are logged under a separate action from other missions.
        bool onSpecialMission = (MissionOperation.ParentChapter.MissionType == MissionType.Special);
        for (int i = 0; i < mainCards.Length; i++)
        {
            // Squad entries that are not player cards, including null slots, are skipped.
            PlayerCardInstance card = mainCards[i] as PlayerCardInstance;
            if (card != null)
            {
                GameAnalytics.LogCardEvent(onSpecialMission ? GameAnalytics.CARD_ACTION_USED_SPECIAL_MISSION : GameAnalytics.CARD_ACTION_USED_MISSION, card.GetPrototypeId(), MissionOperation.Id);
            }
        }
    }

    protected override string JsonKey()
    {
        return "missionStart";
    }

    protected override void DoGenerateJson()
    {
        paramsNode["missionOperation"] = _missionOperation.Id;
        // The difficulty is sent along with the mission id.
        paramsNode["difficulty"] = _missionOperation.GetDifficultySelected();
    }
}
