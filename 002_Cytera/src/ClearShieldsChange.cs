/// <summary>
/// Player change that clears the player's PvP shields and sends the clearShields key with no extra
/// data.
/// </summary>
public class ClearShieldsChange : IPlayerChange
{
    protected override void DoExecute()
    {
        GameManager.Player.PVPManager().ClearShields();
    }

    protected override string JsonKey()
    {
        return "clearShields";
    }

    protected override void DoGenerateJson()
    {
    }
}
