/*
 * Collects the rewards a mission can grant and turns the ones actually earned into player changes.
 * MissionRewards gathers candidate rewards either from an operation prototype or from a server
 * JSON response, wrapping each group of changes in a MissionRewardWrapper with a unique id and a
 * shared reward tier. After the battle, GenerateBattleRewards drops treasures the player did not
 * collect and sends the rest to the transaction list, with escrowed ones wrapped in a redemption
 * change. It also totals experience, gems and credits, and builds the display list with kill
 * credits hidden and bonus credits regrouped by flag.
 */
using System.Collections.Generic;
using SimpleJSON;
using System;
using UnityEngine;
using Cytera.Core;

public class MissionRewardWrapper
{
    /// <summary>
    /// Shared by all wrappers and never reset, so each RewardId is unique: the fifth wrapper
    /// created, if a treasure, gets TreasureReward_5.
    /// </summary>
    private static int _rewardCount = 0;

    public List<IPlayerChange> RewardChanges;
    public MissionRewardType RewardType;
    public string RewardId;
    /// <summary>
    /// Set only for rewards read from server JSON; a non-empty value routes the changes through an
    /// escrow redemption.
    /// </summary>
    public string EscrowId;
    public int RewardTier;

    public MissionRewardWrapper(MissionRewardType type, 
        List<IPlayerChange> changes, string escrowId = null)
    {
        RewardType = type;
        RewardChanges = changes;
        RewardId = string.Format("{0}_{1}", type.ToString(), (++_rewardCount).ToString());
        EscrowId = escrowId;

        // The highest tier among the rewardable changes is pushed onto all of them, so a wrapper
        // with tiers 1, 3 and 2 ends with every change at tier 3.
        RewardTier = GetHighTier();
        foreach (IPlayerChange change in RewardChanges)
        {
            if (change is IRewardablePlayerChange)
            {
                (change as IRewardablePlayerChange).ResetRewardTier(RewardTier);
            }
        }
    }

    private int GetHighTier()
    {
        // Starts at 1, so a wrapper with no rewardable changes, or only lower tiers, gets tier 1.
        int tier = 1;
        foreach (IPlayerChange change in RewardChanges)
        {
            if (change is IRewardablePlayerChange)
            {
                tier = Mathf.Max(tier, (change as IRewardablePlayerChange).BaseRewardTier());
            }
        }

        return tier;
    }
}

public class MissionRewards
{
    private int _mastery;
    private int _difficulty;

    /// <summary>
    /// Filled by ExtractKillCredits while rewards are gathered, then reset and recounted by
    /// GenerateBattleRewards from the kill-credit wrappers.
    /// </summary>
    private int _killCredits;
    private int _totalCredits;
    private int _totalGems;
    private int _experience;

    /// <summary>
    /// Bonus-flagged soft money summed per flag; GenerateBattleRewards turns each entry into one
    /// display change.
    /// </summary>
    private Dictionary<string, int> _bonusCredits = new Dictionary<string, int>();
    private List<MissionRewardWrapper> _potentialRewards = new List<MissionRewardWrapper>();

    /// <summary>
    /// Everything sent to the server transaction; the display list is kept separately because kill
    /// and bonus credits are shown differently.
    /// </summary>
    private List<IPlayerChange> _finalTranChanges = new List<IPlayerChange>();
    private List<IRewardablePlayerChange> _finalDisplayChanges = new List<IRewardablePlayerChange>();

    /// <summary>
    /// Mastery selects which completion reward applies and difficulty which mastery treasure does.
    /// </summary>
    public MissionRewards(string missionId, int mastery, int difficulty)
	{
        _mastery = mastery;
        _difficulty = difficulty;
    }

    public int GetDifficultySelected()
    {
        return _difficulty;
    }

    public int GetExperience()
    {
        return _experience;
    }

    public int GetKillCredits()
    {
        return _killCredits;
    }

    public int GetTotalCredits()
    {
        return _totalCredits;
    }

    public int GetTotalGems()
    {
        return _totalGems;
    }

	
	public List<IRewardablePlayerChange> DisplayRewards
	{
		get{ return _finalDisplayChanges; }
	}
	
	public List<IPlayerChange> TransactionRewards
	{
		get{ return _finalTranChanges; }
	}

    public void ProcessMissionPrototype(MissionOperationPrototype proto)
    {
        if (proto.completeRewards.Count > 0)
        {
            // The completion reward is indexed by mastery, capped at the last entry: with 3
            // entries, mastery 0 picks index 0 and mastery 5 picks index 2.
            int index = Mathf.Min(proto.completeRewards.Count - 1, _mastery);
            string reward = proto.completeRewards[index];
            List<IPlayerChange> changes = GameManager.RewardManager.GetChangesForReward(reward);
            MissionRewardWrapper wrapper = new MissionRewardWrapper(MissionRewardType.CompleteReward, changes);
            _potentialRewards.Add(wrapper);
        }

        // No mastery treasure at difficulty 1; the index is min(difficulty - 1, count) - 1, so
        // difficulty 2 picks index 0 and difficulty 3 picks index 1, or index 0 when only one
        // entry exists.
        if (_difficulty > 1 && proto.masteryTreasureRewards.Count > 0)
        {
            int index = Mathf.Min(_difficulty - 1, proto.masteryTreasureRewards.Count) - 1;
            string reward = proto.masteryTreasureRewards[index];
            List<IPlayerChange> changes = GameManager.RewardManager.GetChangesForReward(reward);
            MissionRewardWrapper wrapper = new MissionRewardWrapper(MissionRewardType.TreasureReward, changes);
            _potentialRewards.Add(wrapper);
        }

        // Each dropped treasure becomes its own wrapper, so each can be collected or missed
        // separately.
        foreach (string reward in proto.droppedTreasureRewards)
        {
            List<IPlayerChange> changes = GameManager.RewardManager.GetChangesForReward(reward);

            MissionRewardWrapper wrapper = new MissionRewardWrapper(MissionRewardType.TreasureReward, changes);
            _potentialRewards.Add(wrapper);
        }

        if (proto.killReward != null)
        {
            List<IPlayerChange> changes = GameManager.RewardManager.GetChangesForReward(proto.killReward);

            // Kill credits are counted here at gathering time, before GenerateBattleRewards
            // recounts them.
            ExtractKillCredits(changes);

            MissionRewardWrapper wrapper = new MissionRewardWrapper(MissionRewardType.KillCredit, changes);
            _potentialRewards.Add(wrapper);
        }

        if (proto.unlockReward != null)
        {
            List<IPlayerChange> changes = GameManager.RewardManager.GetChangesForReward(proto.unlockReward);
            // Unlock rewards are typed as completion rewards, so they are granted without needing
            // collection.
            MissionRewardWrapper wrapper = new MissionRewardWrapper(MissionRewardType.CompleteReward, changes);
            _potentialRewards.Add(wrapper);
        }
    }

    public void ProcessJson(JSONNode data)
    {
        // Mirrors ProcessMissionPrototype but keeps each reward's escrow id; the completion reward
        // is picked by mastery with the same cap.
        JSONArray arr = data["data"]["completeRewards"]["rewards"].AsArray;
        if (arr.Count > 0)
        {
            int index = Mathf.Min(arr.Count - 1, _mastery);
            JSONNode rew = arr[index];
            string escrowId = (string)rew["escrowId"];
            List<IPlayerChange> changes = GameManager.RewardManager.GetChangesFromServerReward(rew);

            MissionRewardWrapper wrapper = new MissionRewardWrapper(MissionRewardType.CompleteReward, changes, escrowId);
            _potentialRewards.Add(wrapper);
        }

        // Every unlock reward entry is kept, each as a completion reward.
        JSONArray rewards = data["data"]["unlockReward"]["rewards"].AsArray;
        foreach (JSONNode rew in rewards)
        {
            string escrowId = (string)rew["escrowId"];
            List<IPlayerChange> changes = GameManager.RewardManager.GetChangesFromServerReward(rew);

            MissionRewardWrapper wrapper = new MissionRewardWrapper(MissionRewardType.CompleteReward, changes, escrowId);
            _potentialRewards.Add(wrapper);
        }

        arr = data["data"]["masteryTreasureRewards"]["rewards"].AsArray;
        if (arr.Count > 0)
        {
            // Only the first mastery treasure entry is used; no difficulty-based index is applied
            // here.
            JSONNode rew = arr[0];
            string escrowId = (string)rew["escrowId"];
            List<IPlayerChange> changes = GameManager.RewardManager.GetChangesFromServerReward(rew);

            MissionRewardWrapper wrapper = new MissionRewardWrapper(MissionRewardType.TreasureReward, changes, escrowId);
            _potentialRewards.Add(wrapper);
        }

        rewards = data["data"]["droppedTreasureRewards"]["rewards"].AsArray;
        foreach (JSONNode rew in rewards)
        {
            string escrowId = (string)rew["escrowId"];
            List<IPlayerChange> changes = GameManager.RewardManager.GetChangesFromServerReward(rew);

            MissionRewardWrapper wrapper = new MissionRewardWrapper(MissionRewardType.TreasureReward, changes, escrowId);
            _potentialRewards.Add(wrapper);
        }

        arr = data["data"]["killReward"]["rewards"].AsArray;
        if (arr.Count > 0)
        {
            // Only the first kill reward entry is used.
            JSONNode rew = arr[0];
            string escrowId = (string)rew["escrowId"];
            List<IPlayerChange> changes = GameManager.RewardManager.GetChangesFromServerReward(rew);

            ExtractKillCredits(changes);

            MissionRewardWrapper wrapper = new MissionRewardWrapper(MissionRewardType.KillCredit, changes, escrowId);
            _potentialRewards.Add(wrapper);
        }
    }

    private void ExtractKillCredits(List<IPlayerChange> changes)
    {
        foreach (IPlayerChange change in changes)
        {
            // It is a kill credits reward if it's a non-bonusing soft money change
            if (change is ModifySoftMoneyChange && string.IsNullOrEmpty((change as ModifySoftMoneyChange).BonusFlag))
            {
                _killCredits += (change as ModifySoftMoneyChange).GetDelta();
            }
        }
    }

    public List<MissionRewardWrapper> GetTreasures()
    {
        // Returns a new list of treasure wrappers; their RewardId values are what
        // GenerateBattleRewards expects back in treasuresCollected.
        return _potentialRewards.FindAll(delegate(MissionRewardWrapper obj)
        {
            return obj.RewardType == MissionRewardType.TreasureReward;
        });
    }

    public void GenerateBattleRewards(List<string> treasuresCollected)
    {
        // The display and transaction lists and the gem, credit and kill totals start empty on
        // each call.
        _finalDisplayChanges.Clear();
        _finalTranChanges.Clear();
        _totalGems = 0;
        _totalCredits = 0;
        _killCredits = 0;

        // Iterate over the potential rewards, and for each,
        // extract the thresholded positive rewards, and escrow/reward them accordingly.
        foreach (MissionRewardWrapper wrapper in _potentialRewards)
        {
            // Treasures count only when their RewardId is in treasuresCollected; every other
            // reward type is always granted.
            if (wrapper.RewardType == MissionRewardType.TreasureReward
                && !treasuresCollected.Contains(wrapper.RewardId))
            {
                continue;
            }
            ProcessBattleRewardWrapper(wrapper);
        }

        // Also parse the credits from "bonus" rewards (ex: "First Win").
        // If we don't want these individual rewards assembled into
        // one reward, we will need to revisit parsing and awarding those into loot separately.
        foreach (string key in _bonusCredits.Keys)
        {
            // Each flag becomes one display change: two FirstWin changes of 50 and 25 show as a
            // single 75.
            ModifySoftMoneyChange bonusReward = new ModifySoftMoneyChange();
            bonusReward.BonusFlag = key;
            bonusReward.SetDelta(_bonusCredits[key]);
            _finalDisplayChanges.Add(bonusReward);
        }
    }

    private void ProcessBattleRewardWrapper(MissionRewardWrapper wrapper)
    {
        // An escrowed wrapper becomes one RedeemRewardEscrowChange holding all its changes instead
        // of adding them individually.
        if (!string.IsNullOrEmpty(wrapper.EscrowId))
        {
            // If we have an escrow id, we want to add the changes to an
            // escrow transaction that we will redeem with the server later.
            IPlayerChange escrowRedemption = new RedeemRewardEscrowChange(wrapper.EscrowId, wrapper.RewardChanges);
            _finalTranChanges.Add(escrowRedemption);
        }
        else
        {
            // Otherwise, add the changes to the normal transaction
            _finalTranChanges.AddRange(wrapper.RewardChanges);
        }

        bool isKillCredits = wrapper.RewardType == MissionRewardType.KillCredit;

        // Separate the changes out into display and total changes, but ignore loot
        // We need the credits and XP changes to count toward our loot totals,
        // but we need to display accumulated credits from bonuses (FirstWin/Flawless)
        foreach (IPlayerChange change in wrapper.RewardChanges)
        {
            // Totals are counted from escrowed changes too, because this loop reads the wrapper's
            // changes either way.
            bool includeInDisplay = true;
            IRewardablePlayerChange rewChange = change as IRewardablePlayerChange;
            // Changes that are not rewardable go only to the transaction and never to the display.
            if (rewChange != null)
            {
                if (rewChange is ModifyXPChange)
                {
                    _experience += (rewChange as ModifyXPChange).GetDelta();
                }
                else if (rewChange is ModifyHardMoneyChange)
                {
                    _totalGems += (rewChange as ModifyHardMoneyChange).GetDelta();
                }
                else if (rewChange is ModifySoftMoneyChange)
                {
                    int delta = (rewChange as ModifySoftMoneyChange).GetDelta();
                    // Every soft money change adds to the credit total, whether kill, bonus or
                    // plain.
                    _totalCredits += delta;

                    if (string.IsNullOrEmpty((change as ModifySoftMoneyChange).BonusFlag))
                    {
                        // Plain soft money from a kill-credit wrapper is counted as kill credits
                        // and hidden; plain soft money from other wrappers stays displayable.
                        if (isKillCredits)
                        {
                            _killCredits += delta;
                            includeInDisplay = false;
                        }
                    }
                    else
                    {
                        // Bonus credits are hidden here and shown later as one aggregated change
                        // per flag.
                        includeInDisplay = false;

                        if (!_bonusCredits.ContainsKey(rewChange.BonusFlag))
                        {
                            _bonusCredits.Add(rewChange.BonusFlag, 0);
                        }

                        _bonusCredits[rewChange.BonusFlag] += delta;
                    }
                }

                // Display also needs the change to mark itself as a displayable mission reward.
                if (includeInDisplay && rewChange.DisplayableMissionReward)
                {
                    _finalDisplayChanges.Add(rewChange);
                }
            }
        }
    }
}
