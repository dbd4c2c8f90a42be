namespace Cytera.Networking.Utilities
{
    /// <summary>
    /// Removes the link between the player and an external network account.
    /// </summary>
    public class CommandUnlinkExternalNetwork : INetworkCommand
    {
        public SuccessCallback OnSuccessCallback;

        public CommandUnlinkExternalNetwork(string key, string value)
        {
            _url = NetworkUtils.Instance.GetFullURL(NetworkConstants.API_UNLINK_EXTERNAL_NETWORK);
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
