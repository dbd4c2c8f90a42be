/*
 * Sends a GET with the user id and the leaderboard's league id. The parsed reply goes back to that
 * same leaderboard instance to read, before success is signalled.
 */
namespace Cytera.Networking.Utilities
{
    /// <summary>
    /// Fills a leaderboard with the entries ("leaders") of its league.
    /// </summary>
    public class CommandGetLeaderboard : INetworkCommand
    {
        private LeaderboardInstance _leaderboard;

        public CommandGetLeaderboard(LeaderboardInstance leaderboard)
        {
            _leaderboard = leaderboard;
            _get = true;
            _url = NetworkUtils.Instance.GetFullURL(NetworkConstants.API_GET_LEAGUES);
            _params["uid"] = NetworkUtils.Instance.UserId;
            _params["leagueId"] = leaderboard.LeagueId;
        }

        protected override void HandleSuccess(HTTPRequest request)
        {
            // ReadFromServer runs before CallSuccess, so success callbacks find the entries
            // already filled.
            _leaderboard.ReadFromServer(ParseResponse(request));
            CallSuccess();
        }
    }
}
