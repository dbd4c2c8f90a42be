/*
 * Issues a GET with the user id and, on success, splits one parsed reply into two history lists
 * through the player's PVPManager.
 */
namespace Cytera.Networking.Utilities
{
    /// <summary>
    /// Refills the player's battle and revenge history from the server.
    /// </summary>
    public class CommandGetPVPHistory : INetworkCommand
    {
        public CommandGetPVPHistory()
        {
            _get = true;
            _url = NetworkUtils.Instance.GetFullURL(NetworkConstants.API_GET_PVP_HISTORY);
            _params["uid"] = NetworkUtils.Instance.UserId;
        }

        protected override void HandleSuccess(HTTPRequest request)
        {
            SimpleJSON.JSONNode json = ParseResponse(request);
            PVPManager pvp = GameManager.Player.PVPManager();
            // Battles load first, then revenges, from the same reply. CallSuccess comes after
            // both, so listeners see both lists filled.
            pvp.LoadHistory(json["battlesHistory"], PVPHistoryType.BattleHistory);
            pvp.LoadHistory(json["revengeHistory"], PVPHistoryType.RevengeHistory);
            CallSuccess();
        }
    }
}
