/// <summary>
/// Change that stamps the energy recharge time with the current server time.
/// </summary>
public class UpdateEnergyTimestampChange : IPlayerChange
{
    private long _timestamp;

	public UpdateEnergyTimestampChange()
    {
        // The time is captured once in the constructor, so the local update and the JSON carry the
        // same value however late either one runs.
        _timestamp = NetworkUtils.Instance.ServerTime;
    }

    protected override void DoExecute()
    {
        GameManager.Player.EnergyManager().UpdateLastRecharged(_timestamp);
    }

    protected override string JsonKey()
    {
        return "updateEnergyTimestamp";
    }

    protected override void DoGenerateJson()
    {
        dataNode["lastEnergyUpdated"] = _timestamp;
    }
}
