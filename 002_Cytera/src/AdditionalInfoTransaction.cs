/// <summary>
/// Sends the age-gate result and the push device token to the server; nothing changes locally.
/// </summary>
public class AdditionalInfoTransaction : IPlayerTransaction
{
    private bool _isKid;
    private string _countryCode;
    private string _deviceToken;

    public AdditionalInfoTransaction(bool isKid, string countryCode, string deviceToken) : base(false)
    {
        _isKid = isKid;
        _countryCode = countryCode;
        _deviceToken = deviceToken;
    }

    protected override string JsonKey()
    {
        return "additionalInfo";
    }

    protected override void DoGenerateJson()
    {
        paramsNode["isKid"] = _isKid;
        paramsNode["countryCode"] = _countryCode;
        paramsNode["deviceToken"] = _deviceToken;
    }
}
