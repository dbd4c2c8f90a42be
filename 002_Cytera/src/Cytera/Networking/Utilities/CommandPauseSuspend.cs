namespace Cytera.Networking.Utilities
{
    /// <summary>
    /// Tells the server the game went to the background. Nobody waits on it: a failure is only
    /// logged, while the server's own error codes still raise their events.
    /// </summary>
    public class CommandPauseSuspend : INetworkCommand
    {
        public CommandPauseSuspend()
        {
            _url = NetworkUtils.Instance.GetFullURL(NetworkConstants.API_SUSPEND);
            _params["uid"] = NetworkUtils.Instance.UserId;
            OnError = delegate(string error) { };
        }

        protected override void HandleSuccess(HTTPRequest request)
        {
        }
    }
}
