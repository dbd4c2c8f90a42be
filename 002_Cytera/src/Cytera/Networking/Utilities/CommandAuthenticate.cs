using System;
using Cytera.Core;
using SimpleJSON;
using UnityEngine;

namespace Cytera.Networking.Utilities
{
    /// <summary>
    /// Signs this device in. A known user gets its id and name; HTTP_STATUS_AUTH_USER_NOT_FOUND marks
    /// the user as new so that registration follows. Both complete the step.
    /// </summary>
    public class CommandAuthenticate : INetworkCommand
    {
        public CommandAuthenticate()
        {
            _url = NetworkUtils.Instance.GetFullURL(NetworkConstants.API_AUTH);
            _params["deviceId"] = GetDeviceId();
            _params["clientVersion"] = NetworkUtils.Instance.ClientVersion;
            string token = NetworkUtils.Instance.AuthorizationToken;
            // A device that never registered has no token yet.
            if (!string.IsNullOrEmpty(token))
            {
                _params["token"] = token;
            }
        }

        /// <summary>
        /// The device's own id, or with RANDOM_DEVICE a random one made once and kept under
        /// GENERATED_DEVICE_ID; DEVICE_SUFFIX is appended so that each preset gets its own player.
        /// </summary>
        public static string GetDeviceId()
        {
            string id = SystemInfo.deviceUniqueIdentifier;
            if (Configure.GetBool(ConfigConstants.RANDOM_DEVICE, false))
            {
                id = PlayerPrefs.GetString(ConfigConstants.GENERATED_DEVICE_ID, string.Empty);
                if (id == string.Empty)
                {
                    id = Guid.NewGuid().ToString("N");
                    PlayerPrefs.SetString(ConfigConstants.GENERATED_DEVICE_ID, id);
                    PlayerPrefs.Save();
                }
            }
            return id + Configure.GetString(ConfigConstants.DEVICE_SUFFIX, string.Empty);
        }

        protected override void HandleSuccess(HTTPRequest request)
        {
            JSONNode json = ParseResponse(request);
            NetworkUtils.Instance.UserId = (string)json["userId"];
            NetworkUtils.Instance.UserName = (string)json["name"];
            NetworkUtils.Instance.UserExists = true;
            CallSuccess();
        }

        protected override void HandleError(HTTPRequest request)
        {
            if (request.StatusCode == NetworkConstants.HTTP_STATUS_AUTH_USER_NOT_FOUND)
            {
                GameLog.Log("[CommandAuthenticate] Unknown device, registering", GameLog.TagNetworking);
                NetworkUtils.Instance.UserExists = false;
                CallSuccess();
                return;
            }
            base.HandleError(request);
        }
    }
}
