/*
 * Sends a GET carrying the user id and the count as text. The success handler parses the reply,
 * turns each element of its "helpers" array into a wanderer friend and only then calls
 * CallSuccess.
 */
using Cytera.Core;
using Cytera.Networking;
using SimpleJSON;

/// <summary>
/// Fetches up to count wanderers ("helpers") from the server into the FriendManager's pool.
/// </summary>
public class CommandGetHelpers : INetworkCommand
{
    public CommandGetHelpers(int count)
    {
        _get = true;
        _url = NetworkUtils.Instance.GetFullURL(NetworkConstants.API_GET_HELPERS);
        _params["uid"] = NetworkUtils.Instance.UserId;
        _params["count"] = count.ToString();
    }

    protected override void HandleSuccess(HTTPRequest request)
    {
        JSONNode json = ParseResponse(request);
        FriendManager friendManager = GameManager.Player.FriendManager();
        foreach (JSONNode helper in json["helpers"].AsArray)
        {
            friendManager.AddWanderer(new FriendInstance(helper, HelperType.Wanderer));
        }
        // Runs after every helper is added, so success listeners see the whole pool.
        CallSuccess();
    }
}
