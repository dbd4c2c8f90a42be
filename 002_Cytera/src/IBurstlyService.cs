/// <summary>
/// Interstitial and banner ads with their targeting; the ad bridge answers through BurstlyCallback.
/// </summary>
public interface IBurstlyService
{
    void Init();
    void ShowInterstitial(string zoneId);
    void SetEverSpentMoney(bool state);
    void SetEverTapjoyUsed(bool state);
    void ShowBanner(string zoneId, float originX, float originY, float width, float height);
    void BurstlyCallback(string message);
    void SetTargetingParametres(string targetingParametres);
    void RemoveBanner();
    void CreateInterstitialPlacements(string[] zoneIds);
    void CreateBannerPlacements(string[] zoneIds, float originX, float originY, float width, float height);
    bool IsBurstlyVisible();
}
