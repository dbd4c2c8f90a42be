/*
 * Tracks reward changes separately while also adding them to the main change list, so they are
 * executed and serialized like any other change. ReadRewardsFromServer takes the reward node from
 * a server reply, converts it to changes, records them and executes each one immediately.
 * GetRewardableChanges filters the recorded rewards down to those that implement
 * IRewardablePlayerChange.
 */
using System.Collections.Generic;
using SimpleJSON;

public abstract class IRewardableTransaction : IPlayerTransaction
{
    private List<IPlayerChange> _rewardChanges = new List<IPlayerChange>();

    public IRewardableTransaction(bool immediate = false) : base(immediate)
    {
    }

    protected void ReadRewardsFromServer(JSONNode data)
    {
        JSONNode rewardNode = data["data"]["reward"];
        if (rewardNode != null)
        {
            // These changes are appended to the main list and also executed here directly, one by
            // one in list order.
            List<IPlayerChange> changes = GameManager.RewardManager.GetChangesFromServerReward(rewardNode);
            AddRewardChange(changes);
            foreach (IPlayerChange change in changes)
            {
                change.Execute();
            }
        }
    }

    /// <summary>
    /// Each change goes into both the main list and the reward list.
    /// </summary>
    public void AddRewardChange(List<IPlayerChange> changes)
    {
        AddChange(changes);
        foreach (IPlayerChange change in changes)
        {
            _rewardChanges.Add(change);
        }
    }

    public void AddRewardChange(params IPlayerChange[] changes)
    {
        AddChange(changes);
        foreach (IPlayerChange change in changes)
        {
            _rewardChanges.Add(change);
        }
    }

    public List<IRewardablePlayerChange> GetRewardableChanges()
    {
        List<IRewardablePlayerChange> rewardChanges = new List<IRewardablePlayerChange>();

        foreach(IPlayerChange change in _rewardChanges)
        {
            // Changes that do not implement the interface are skipped.
            IRewardablePlayerChange rewardableChange = change as IRewardablePlayerChange;
            if (rewardableChange != null)
            {
                rewardChanges.Add(rewardableChange);
            }
        }
        return rewardChanges;
    }

    public List<IPlayerChange> GetRewardChanges()
    {
        // Returns the internal list itself, so callers' edits affect it.
        return _rewardChanges;
    }
}
