using SimpleJSON;

/// <summary>
/// A season ended. Data: league, position, elo, wins, losses, the best* flags that mark personal
/// bests, nextSeasonEnd (server time in milliseconds) and reward.
/// </summary>
public class SeasonEndMessage : BaseLeagueServerMessage
{
    private readonly string _league;
    private readonly int _position;
    private readonly int _elo;
    private readonly int _wins;
    private readonly long _nextSeasonEnd;
    private readonly bool _bestLeague;
    private readonly bool _bestPlace;
    private readonly bool _bestElo;
    private readonly bool _bestWins;

    public SeasonEndMessage(JSONNode json) : base(json)
    {
        _league = (string)_data["league"];
        _position = _data["position"].AsInt;
        _elo = _data["elo"].AsInt;
        _wins = _data["wins"].AsInt;
        _nextSeasonEnd = _data["nextSeasonEnd"].AsLong;
        _bestLeague = _data["bestLeague"].AsBool;
        _bestPlace = _data["bestPlace"].AsBool;
        _bestElo = _data["bestElo"].AsBool;
        _bestWins = _data["bestWins"].AsBool;
    }

    public string League { get { return _league; } }
    public int Position { get { return _position; } }
    public int ELO { get { return _elo; } }
    public int Wins { get { return _wins; } }
    public bool BestLeague { get { return _bestLeague; } }
    public bool BestPlace { get { return _bestPlace; } }
    public bool BestElo { get { return _bestElo; } }
    public bool BestWins { get { return _bestWins; } }

    /// <summary>
    /// Starts the next season and keeps the results that beat the player's bests.
    /// </summary>
    public override void ExecuteMessage()
    {
        PVPManager pvpManager = GameManager.Player.PVPManager();
        pvpManager.SetSeasonEnd(_nextSeasonEnd);
        pvpManager.SetBests(_bestLeague ? _league : pvpManager.BestLeague,
                            _bestPlace ? _position : pvpManager.BestPlace,
                            _bestElo ? _elo : pvpManager.BestELO,
                            _bestWins ? _wins : pvpManager.BestWins);
        base.ExecuteMessage();
    }
}
