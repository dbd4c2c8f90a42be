namespace Cytera.Networking.Utilities
{
    /// <summary>
    /// Called with the server's JSON reply when an account-link request succeeds.
    /// </summary>
    public delegate void SuccessCallback(SimpleJSON.JSONNode data);
}
