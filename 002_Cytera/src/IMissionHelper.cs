/// <summary>
/// A player who lends one card to the squad for a mission: an ally (FriendInstance) or a wanderer
/// from FriendManager's pool (DummyHelper when offline).
/// </summary>
public interface IMissionHelper
{
    HelperType GetHelperType();

    string GetName();

    int GetLevel();

    /// <summary>
    /// Battles fought with the player's squad.
    /// </summary>
    int GetBattles();

    int GetTrophyCount();

    string GetLeague();

    /// <summary>
    /// The card the helper lends, chosen once and kept until ResetHelperCard. With checkValid the
    /// result is null when the operation excludes that card.
    /// </summary>
    BaseCardInstance GetHelperCard(bool checkValid = false, MissionOperationInstance operation = null);

    void ResetHelperCard();

    /// <summary>
    /// The bonus the player earns for taking this helper along.
    /// </summary>
    int PlayerReward();

    /// <summary>
    /// The bonus the helper earns for being taken along.
    /// </summary>
    int HelperReward();

    void UseInBattle();
}
