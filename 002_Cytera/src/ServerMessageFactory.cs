using Cytera.Core;
using SimpleJSON;

/// <summary>
/// Builds the message class named by a server message's "type".
/// </summary>
public static class ServerMessageFactory
{
    private const string TYPE_LEAGUE_PROMOTION = "leaguePromotion";
    private const string TYPE_LEAGUE_DEMOTION = "leagueDemotion";
    private const string TYPE_SEASON_END = "seasonEnd";

    /// <summary>
    /// Returns null for an unknown type; the message manager skips it.
    /// </summary>
    public static BaseServerMessage GenerateMessage(JSONNode json)
    {
        string type = (string)json["type"];
        switch (type)
        {
            case TYPE_LEAGUE_PROMOTION:
                return new LeaguePromotionMessage(json);
            case TYPE_LEAGUE_DEMOTION:
                return new LeagueDemotionMessage(json);
            case TYPE_SEASON_END:
                return new SeasonEndMessage(json);
        }
        GameLog.LogError("[ServerMessageFactory] Unknown server message type: " + type);
        return null;
    }
}
