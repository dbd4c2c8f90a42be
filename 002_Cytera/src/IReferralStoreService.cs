/// <summary>
/// The referral (cross-promotion) store shown over the game.
/// </summary>
public interface IReferralStoreService
{
    void ShowReferralStore();
    void ReferralStoreCallback(string message);
}
