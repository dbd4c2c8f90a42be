/*
 * Starts an arena match. The constructor queues an energy charge for the arena and a shield clear,
 * in that order. Without network mode, a fake opponent is generated at once; otherwise the
 * opponent comes from the server reply. After the response, the start is logged and each player
 * card in the main squad is logged with the opponent's name.
 */
using SimpleJSON;
using Cytera.Core;

public class PVPArenaMatchStartedTransaction : IPlayerTransaction
{
    private PVPOpponent _opponent;

    public PVPArenaMatchStartedTransaction(PVPArenaInstance pvpInstance) : base()
    {
        _immediate = true;
        _loadingSpinner = true;
        AddChange(new ModifyEnergyChange(pvpInstance));
        AddChange(new ClearShieldsChange());

        if (!Configure.GetBool("NETWORK_MODE", false))
            _opponent = PVPOpponentGenerator.GenerateFakeOpponent();
    }

    protected override void DoProcessServerResponse(JSONNode data)
    {
        // Runs before ExecutePostResponseAnalytics, so the opponent name used there is set.
        _opponent = PVPOpponentGenerator.GenerateOpponentFromServer(data);
    }

    protected override string JsonKey()
    {
        return "pvpArenaMatchStarted";
    }

    protected override void DoGenerateJson()
    {
    }

    public override void ExecutePostResponseAnalytics()
    {
        GameAnalytics.LogPVPEvent(GameAnalytics.MISSION_ACTION_START, string.Empty, false, true);

        BaseCardInstance[] mainCards = GameManager.Player.SquadManager().GetMainSquad().GetCards();
        // Squad entries that are not player cards are skipped.
        for (int i = 0; i < mainCards.Length; i++)
        {
            PlayerCardInstance card = mainCards[i] as PlayerCardInstance;
            if (card != null)
            {
                GameAnalytics.LogCardEvent(GameAnalytics.CARD_ACTION_USED_PVP, card.GetPrototypeId(), _opponent.Name);
            }
        }
    }

    public PVPOpponent GetOpponent()
    {
        return _opponent;
    }
}
