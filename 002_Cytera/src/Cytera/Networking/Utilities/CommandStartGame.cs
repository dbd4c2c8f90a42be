using SimpleJSON;

namespace Cytera.Networking.Utilities
{
    /// <summary>
    /// Starts the session: the reply carries the server time, the current world version, facts about
    /// the player and the player document ("playerData") that Player.AcquireData reads.
    /// </summary>
    public class CommandStartGame : INetworkCommand
    {
        public CommandStartGame()
        {
            _url = NetworkUtils.Instance.GetFullURL(NetworkConstants.API_START_GAME);
            _params["uid"] = NetworkUtils.Instance.UserId;
            _params["clientVersion"] = NetworkUtils.Instance.ClientVersion;
        }

        protected override void HandleSuccess(HTTPRequest request)
        {
            JSONNode json = ParseResponse(request);
            NetworkUtils.Instance.SetServerTime(json["serverTime"].AsLong);
            NetworkUtils.Instance.WorldVersion = (string)json["worldVersion"];
            NetworkUtils.Instance.InstallTime = json["installTime"].AsLong;
            NetworkUtils.Instance.everSpentMoney = json["everSpentMoney"].AsBool;
            NetworkUtils.Instance.tapjoyEverUsed = json["tapjoyEverUsed"].AsBool;
            NetworkUtils.Instance.SetPlayerData(json["playerData"], false);
            NetworkUtils.Instance.GameStarted = true;
            CallSuccess();
        }
    }
}
