using SimpleJSON;

namespace Cytera.Networking.Utilities
{
    /// <summary>
    /// Creates the player for this device; the reply names the new user and the token that later
    /// sign-ins send.
    /// </summary>
    public class CommandRegistration : INetworkCommand
    {
        public CommandRegistration()
        {
            _url = NetworkUtils.Instance.GetFullURL(NetworkConstants.API_REGISTER);
            _params["deviceId"] = CommandAuthenticate.GetDeviceId();
            _params["clientVersion"] = NetworkUtils.Instance.ClientVersion;
        }

        protected override void HandleSuccess(HTTPRequest request)
        {
            JSONNode json = ParseResponse(request);
            NetworkUtils.Instance.UserId = (string)json["userId"];
            NetworkUtils.Instance.UserName = (string)json["name"];
            NetworkUtils.Instance.AuthorizationToken = (string)json["token"];
            NetworkUtils.Instance.UserExists = true;
            CallSuccess();
        }
    }
}
