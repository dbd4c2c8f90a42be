/// <summary>
/// Change that spends a friend's mission helper and queues the helper's card with the player's
/// squad manager. Its JSON carries no data beyond the key.
/// </summary>
public class UseMissionHelperChange : IPlayerChange
{
    private readonly IMissionHelper _missionHelper;
    private readonly BaseCardInstance _helperCard;

    public UseMissionHelperChange(IMissionHelper helper, BaseCardInstance helperCard)
    {
        _missionHelper = helper;
        _helperCard = helperCard;
    }

    protected override void DoExecute()
    {
        GameManager.Player.FriendManager().UseMissionHelper(_missionHelper);
        // Both steps run in the same execution, so the helper is marked used in the same call that
        // queues its card.
        GameManager.Player.SquadManager().QueueHelperCard(_helperCard);
    }

    protected override string JsonKey()
    {
        return "useMissionHelper";
    }

    protected override void DoGenerateJson()
    {
    }
}
