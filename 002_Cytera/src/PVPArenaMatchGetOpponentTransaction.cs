/*
 * Fetches a PVP opponent. The request is immediate with a spinner and carries no changes. Without
 * network mode, a generated fake opponent is set in the constructor. Otherwise the opponent is
 * built from the server reply, so GetOpponent returns null until that reply is processed.
 */
using SimpleJSON;
using Cytera.Core;

public class PVPArenaMatchGetOpponentTransaction : IPlayerTransaction
{
    private BasePVPInstance _pvpInstance;
    private PVPOpponent _opponent;

    public PVPArenaMatchGetOpponentTransaction(BasePVPInstance pvpInstance) : base()
    {
        _immediate = true;
        _loadingSpinner = true;
        _pvpInstance = pvpInstance;

        if (!Configure.GetBool("NETWORK_MODE", false))
            _opponent = PVPOpponentGenerator.GenerateFakeOpponent();

    }

    public BasePVPInstance PVPInstance
    {
        get { return _pvpInstance; }
    }

    public PVPOpponent GetOpponent()
    {
        return _opponent;
    }

    protected override void DoProcessServerResponse (JSONNode data)
    {
        // Replaces any opponent set earlier with the one the server describes.
        _opponent = PVPOpponentGenerator.GenerateOpponentFromServer(data);
    }

    protected override string JsonKey()
    {
        return "pvpFindOpponent";
    }

    protected override void DoGenerateJson()
    {
    }

    public override void ExecutePostResponseAnalytics()
    {
        // Logged with an empty id and the continue action constant.
        GameAnalytics.LogPVPEvent(GameAnalytics.MISSION_ACTION_CONTINUE, string.Empty, false, true);
    }

}
