using Cytera.Core;
using UnityEngine;

namespace Cytera.Networking.Utilities
{
    /// <summary>
    /// Leaves the world JSON in PlayerPrefs (GameConstants.PREFS_WORLD_JSON) under the version the
    /// server announced at game start. A cached world of that version is used without a request.
    /// </summary>
    public class CommandGetWorld : INetworkCommand
    {
        public CommandGetWorld()
        {
            _get = true;
            _url = NetworkUtils.Instance.GetFullURL(NetworkConstants.API_GET_WORLD);
            _params["uid"] = NetworkUtils.Instance.UserId;
        }

        public override void Execute()
        {
            if (PlayerPrefs.HasKey(GameConstants.PREFS_WORLD_JSON) && PlayerPrefs.GetString(GameConstants.PREFS_WORLD_VERSION, null) == NetworkUtils.Instance.WorldVersion)
            {
                GameLog.Log("[CommandGetWorld] Using cached world " + NetworkUtils.Instance.WorldVersion, GameLog.TagNetworking);
                CallSuccess();
                return;
            }
            base.Execute();
        }

        protected override void HandleSuccess(HTTPRequest request)
        {
            PlayerPrefs.SetString(GameConstants.PREFS_WORLD_JSON, request.ResponseBody);
            PlayerPrefs.SetString(GameConstants.PREFS_WORLD_VERSION, NetworkUtils.Instance.WorldVersion);
            PlayerPrefs.Save();
            CallSuccess();
        }
    }
}
