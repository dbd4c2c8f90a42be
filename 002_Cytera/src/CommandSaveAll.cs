/// <summary>
/// Builds a save request that carries the player's data and user id to the save-all endpoint. When
/// the reply arrives, it checks the reply type, logs the reply and reports success.
/// </summary>
public class CommandSaveAll : INetworkCommand
{
    public CommandSaveAll()
    {
        // Signing stays off unless the SIGN_REQUESTS setting turns it on.
        _signed = Cytera.Core.Configure.GetBool("SIGN_REQUESTS", false);
        _url = NetworkUtils.Instance.GetFullURL(NetworkConstants.API_SAVE_ALL);
        _json["data"] = GameManager.Player.AsData();
        _params["uid"] = NetworkUtils.Instance.UserId;
    }
    
    protected override void HandleSuccess(Cytera.Networking.HTTPRequest request)
    {
        Cytera.Networking.JSONRequest res = request as Cytera.Networking.JSONRequest;
        // Any other request type throws before CallSuccess, so success is never reported for a
        // reply this command cannot read.
        if(res == null) {
            throw new System.ApplicationException("[CommandSaveAll] Invalid response request type (not JSONRequest)");
        }

        Cytera.Core.GameLog.Log(
            "[CommandSaveAll] Received response" + 
            res.ToString()
            , "NETWORKING");

        CallSuccess();
    }
}
