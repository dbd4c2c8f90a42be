namespace Cytera.Networking.Utilities
{
    /// <summary>
    /// Tells the server the game came back; the server may answer that another device took over
    /// (HTTP_STATUS_MULTIPLE_DEVICES). Other failures are only logged.
    /// </summary>
    public class CommandPauseResume : INetworkCommand
    {
        public CommandPauseResume()
        {
            _url = NetworkUtils.Instance.GetFullURL(NetworkConstants.API_RESUME);
            _params["uid"] = NetworkUtils.Instance.UserId;
            OnError = delegate(string error) { };
        }

        protected override void HandleSuccess(HTTPRequest request)
        {
        }
    }
}
