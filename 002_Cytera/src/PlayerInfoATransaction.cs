using UnityEngine;

/// <summary>
/// Not server bound: the payload has no data, and only the player info analytics is logged.
/// </summary>
public class PlayerInfoATransaction : IPlayerTransaction
{
    public PlayerInfoATransaction() : base(false)
    {
        // not server bound
        _serverBound = false;
    }

    // Override and return the associated key here
    protected override string JsonKey() { return "playerInfo"; }

    protected override void DoGenerateJson()
    {
        // nothing
    }

    public override void ExecuteAnalytics()
    {
        GameAnalytics.LogPlayerInfo();
    }	
}
