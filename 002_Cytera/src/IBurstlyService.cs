/// <summary>
/// Interstitial ads; the ad bridge answers through BurstlyCallback.
/// </summary>
public interface IBurstlyService
{
    void Init();
    void ShowInterstitial(string zoneId);
    void SetEverSpentMoney(bool state);
    void BurstlyCallback(string message);
    void CreateInterstitialPlacements(string[] zoneIds);
    bool IsBurstlyVisible();
}
