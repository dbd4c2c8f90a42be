namespace Cytera.Networking.Utilities
{
    /// <summary>
    /// Removes the link between the player and an external network account.
    /// </summary>
    public class CommandUnlinkExternalNetwork : CommandLinkExternalNetwork
    {
        public CommandUnlinkExternalNetwork(string key, string value) : base(NetworkConstants.API_UNLINK_EXTERNAL_NETWORK, key, value)
        {
        }
    }
}
