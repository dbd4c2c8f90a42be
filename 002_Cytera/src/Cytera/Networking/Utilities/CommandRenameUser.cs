namespace Cytera.Networking.Utilities
{
    /// <summary>
    /// Renames the player; a name the server refuses comes back as HTTP_STATUS_INVALID_USER_NAME
    /// through OnError. The one allowed rename is then used up.
    /// </summary>
    public class CommandRenameUser : INetworkCommand
    {
        private string _newName;

        public CommandRenameUser(string newName)
        {
            _newName = newName;
            _url = NetworkUtils.Instance.GetFullURL(NetworkConstants.API_RENAME_USER);
            _params["uid"] = NetworkUtils.Instance.UserId;
            _params["name"] = newName;
        }

        protected override void HandleSuccess(HTTPRequest request)
        {
            NetworkUtils.Instance.UserName = _newName;
            NetworkUtils.Instance.CanRenameUser = false;
            CallSuccess();
        }
    }
}
