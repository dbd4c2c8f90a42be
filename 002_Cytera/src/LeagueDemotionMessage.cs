using SimpleJSON;

/// <summary>
/// The player dropped into a lower league. Data: league, previousLeague, reward.
/// </summary>
public class LeagueDemotionMessage : BaseLeagueServerMessage
{
    private readonly string _newLeague;

    public LeagueDemotionMessage(JSONNode json) : base(json)
    {
        _newLeague = (string)_data["league"];
    }

    public string NewLeague
    {
        get { return _newLeague; }
    }

    public override void ExecuteMessage()
    {
        GameManager.Player.PVPManager().SetLeague(_newLeague);
        base.ExecuteMessage();
    }
}
