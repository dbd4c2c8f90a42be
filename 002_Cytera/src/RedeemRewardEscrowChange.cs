/*
 * Redeems an escrowed reward by running a list of already built changes. Its own JSON carries only
 * the escrow id.
 */
using UnityEngine;
using System.Collections.Generic;
using Cytera.MobileNetwork;

public class RedeemRewardEscrowChange : IPlayerChange
{
    private string _escrowId;
    private List<IPlayerChange> _rewardChanges;

    public RedeemRewardEscrowChange(string escrowId, List<IPlayerChange> rewardChanges) : base()
	{
        _escrowId = escrowId;
        _rewardChanges = rewardChanges;
    }

	protected override void DoExecute()
	{
        // Each inner Execute builds that change's own JSON before applying it. This change's JSON
        // does not include them, so callers that need their records must read each change's
        // GetJson.
        foreach (IPlayerChange change in _rewardChanges)
        {
            change.Execute();
        }
	}
	
	protected override string JsonKey() 
	{
		return "redeemEscrowedReward";
	}
	
	protected override void DoGenerateJson() 
	{
        dataNode["escrowId"] = _escrowId;
	}
}
