/// <summary>
/// Player change that turns on PvP in the player's PVP manager and reports it under enablePvp with
/// enabled set to true.
/// </summary>
public class EnablePVPChange : IPlayerChange
{
    protected override void DoExecute()
    {
        GameManager.Player.PVPManager().EnablePVP();
    }

    protected override string JsonKey()
    {
        return "enablePvp";
    }

    protected override void DoGenerateJson()
    {
        dataNode["enabled"] = true;
    }
}
