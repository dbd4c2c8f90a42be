namespace Cytera.Networking.Utilities
{
    /// <summary>
    /// Links the player to an account of an external network (network code, account id); the
    /// server's reply goes to OnSuccessCallback.
    /// </summary>
    public class CommandLinkExternalNetwork : INetworkCommand
    {
        public SuccessCallback OnSuccessCallback;

        public CommandLinkExternalNetwork(string key, string value) : this(NetworkConstants.API_LINK_EXTERNAL_NETWORK, key, value)
        {
        }

        protected CommandLinkExternalNetwork(string api, string key, string value)
        {
            _url = NetworkUtils.Instance.GetFullURL(api);
            _params["uid"] = NetworkUtils.Instance.UserId;
            _params["network"] = key;
            _params["id"] = value;
        }

        protected override void HandleSuccess(HTTPRequest request)
        {
            if (OnSuccessCallback != null)
            {
                OnSuccessCallback(ParseResponse(request));
            }
        }
    }
}
