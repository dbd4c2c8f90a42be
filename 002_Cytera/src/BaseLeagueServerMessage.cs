using System.Collections.Generic;
using System.Linq;
using SimpleJSON;

/// <summary>
/// A league or season message. It waits in the PVP manager until its dialog is shown; showing it
/// pays its rewards (data.reward.items, as in transaction replies) and confirms it.
/// </summary>
public abstract class BaseLeagueServerMessage : BaseServerMessage
{
    private readonly List<IPlayerChange> _rewards = new List<IPlayerChange>();
    private bool _rewardsExecuted;

    protected BaseLeagueServerMessage(JSONNode json) : base(json)
    {
        JSONNode rewardNode = _data["reward"];
        if (rewardNode != null)
        {
            _rewards = GameManager.RewardManager.GetChangesFromServerReward(rewardNode);
        }
    }

    public List<IRewardablePlayerChange> DisplayRewards
    {
        get { return _rewards.OfType<IRewardablePlayerChange>().ToList(); }
    }

    public override void ExecuteMessage()
    {
        GameManager.Player.PVPManager().QueueServerMessage(this);
    }

    /// <summary>
    /// Applies the rewards and confirms the message; a second call does nothing.
    /// </summary>
    public void ExecuteRewards()
    {
        if (!_rewardsExecuted)
        {
            _rewardsExecuted = true;
            foreach (IPlayerChange change in _rewards)
            {
                change.Execute();
            }
            Confirm();
        }
    }
}
