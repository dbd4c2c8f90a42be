/*
 * Finishes a mission. The constructor marks it immediate with a spinner. For story chapters that
 * have a next mission, it moves the current mission forward. It deducts energy only when
 * configured to do so at completion, and it always adds a mastery update. On the client, analytics
 * may unlock a game center achievement for particular mission ids and may show an interstitial ad.
 * After the server answers, the completion is logged, along with any positive gem and credit
 * rewards taken from the inherited mission rewards.
 */
using UnityEngine;
using Cytera.Core;

public class MissionCompleteTransaction : IMissionRewardTransaction
{
    private MissionOperationInstance _missionOperation;

    public MissionCompleteTransaction(MissionOperationInstance operation) : base(operation, true)
    {
        _immediate = true;
        _loadingSpinner = true;

        _missionOperation = operation;

        // Only story chapters advance; for the last mission, NextMission returns null and no
        // change is added.
        if (_missionOperation.ParentChapter.MissionType == MissionType.Story)
        {
            MissionOperationInstance nextMission = _missionOperation.NextMission();
            if (nextMission != null)
            {
                UpdateCurrentMissionChange nextMissionChange = new UpdateCurrentMissionChange(nextMission);
                AddChange(nextMissionChange);
            }
        }
        // This condition is the complement of the one in MissionStartTransaction, so energy is
        // taken at start when the property is missing or 1, and here otherwise, e.g. 0.
        if (GameManager.DataManager.HasProp("MissionDeductEnergyOnStart") && GameManager.DataManager.GetPropAsInt("MissionDeductEnergyOnStart", true) != 1)
        {
            AddChange(new ModifyEnergyChange(_missionOperation));
        }

        UpdateMissionMasteryChange masteryChange = new UpdateMissionMasteryChange(_missionOperation);
        // The mastery update is added unconditionally, after any advance and energy changes.
        AddChange(masteryChange);
    }

    public MissionOperationInstance MissionOperation
    {
        get { return _missionOperation; }
    }

    public override void ExecuteAnalytics()
    {
        if (Configure.GetBool("GAME_CENTER"))
        {
            // Mission ids are matched exactly, each to its own achievement key from configuration;
            // other ids unlock nothing.
            if (_missionOperation.Id == "ev1015")
                ServiceLocator.GetService<IGameCenterService>().UnlockAchievement(Configure.GetString("GS_ACHIEVEMENT_C1"));
            else if (_missionOperation.Id == "KY_1100")
                ServiceLocator.GetService<IGameCenterService>().UnlockAchievement(Configure.GetString("GS_ACHIEVEMENT_C2"));
            else if (_missionOperation.Id == "OM3100")
                ServiceLocator.GetService<IGameCenterService>().UnlockAchievement(Configure.GetString("GS_ACHIEVEMENT_C3"));
            else if (_missionOperation.Id == "TA_1100")
                ServiceLocator.GetService<IGameCenterService>().UnlockAchievement(Configure.GetString("GS_ACHIEVEMENT_C4"));
            else if (_missionOperation.Id == "COR_1100")
                ServiceLocator.GetService<IGameCenterService>().UnlockAchievement(Configure.GetString("GS_ACHIEVEMENT_C5"));
            else if (_missionOperation.Id == "EXE_1100")
                ServiceLocator.GetService<IGameCenterService>().UnlockAchievement(Configure.GetString("GS_ACHIEVEMENT_C6"));
        }

        // The ad is shown only when its feature flag is on, its kill switch is 0 and the age gate
        // allows it.
        if (Configure.GetBool("BURSTLY") && Configure.GetInt("KILLSWITCH_BURSTLY") == 0 && GameManager.AgeGateManager.IsBurstlyAllowed())
        {
            // The mission id is stored and saved before the ad is requested.
            PlayerPrefs.SetString("BURSTLY_PREGAME_INFO_MISSION_ID", MissionOperation.Id);
            PlayerPrefs.Save();
            ServiceLocator.GetService<IBurstlyService>().ShowInterstitial(Configure.GetString("BURSTLY_POST_LEVEL_INTERSTITIAL_ZONE_ID"));
        }
    }

    public override void ExecutePostResponseAnalytics()
    {
        GameAnalytics.LogMissionEvent(GameAnalytics.MISSION_ACTION_COMPLETE, MissionOperation.Id, _missionOperation.GetDifficultySelected());

        int gemsRewards = _missionRewards.GetTotalGems();
        int creditsRewards = _missionRewards.GetTotalCredits();
        GameLog.Log("MissionCompleteTransaction totalGems:" + gemsRewards + " totalCredits:" + creditsRewards, "INTEGRATION");
        // Zero totals are skipped, so only positive earnings are logged, as acquisitions.
        if (creditsRewards > 0)
        {
            GameAnalytics.LogInAppCurrencyAction(CurrencyType.SoftMoney, creditsRewards, "durable", _missionOperation.Id, "acquire", "mission");
        }

        if (gemsRewards > 0)
        {
            GameAnalytics.LogInAppCurrencyAction(CurrencyType.HardMoney, gemsRewards, "durable", _missionOperation.Id, "acquire", "mission");
        }
    }

    protected override string JsonKey()
    {
        return "missionComplete";
    }

    protected override void DoGenerateJson()
    {
        // The request carries only the mission id; the changes are appended by the base GetJson.
        paramsNode["missionOperation"] = _missionOperation.Id;
    }
}
