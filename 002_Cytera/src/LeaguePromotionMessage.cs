using SimpleJSON;

/// <summary>
/// The player was placed in a league (no previous league) or promoted into it. Data: league,
/// previousLeague, reward.
/// </summary>
public class LeaguePromotionMessage : BaseLeagueServerMessage
{
    private readonly string _newLeague;
    private readonly string _previousLeague;

    public LeaguePromotionMessage(JSONNode json) : base(json)
    {
        _newLeague = (string)_data["league"];
        _previousLeague = (string)_data["previousLeague"];
    }

    public string NewLeague
    {
        get { return _newLeague; }
    }

    public string PreviousLeague
    {
        get { return _previousLeague; }
    }

    public override void ExecuteMessage()
    {
        GameManager.Player.PVPManager().SetLeague(_newLeague);
        base.ExecuteMessage();
    }
}
