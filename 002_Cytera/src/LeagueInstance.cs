/// <summary>
/// Exposes one LeaguePrototype read-only, passing most fields through unchanged. The display name
/// is looked up in GameManager.TextManager by the prototype's name key, and the credit bonus factor
/// is turned into a whole-number percent string.
/// </summary>
public class LeagueInstance
{
    private LeaguePrototype _prototype;

    public LeagueInstance(LeaguePrototype prototype)
    {
        _prototype = prototype;
    }

    public string GetName()
    {
        return GameManager.TextManager.GetTextByKey(_prototype.name, true);
    }

    public string GetImage()
    {
        return _prototype.image;
    }

    public string GetPrettyCreditFactorBonus()
    {
        // Scales the factor to a percent and rounds it, so 0.15 gives "15".
        return UnityEngine.Mathf.RoundToInt(_prototype.creditBonusFactor * 100).ToString();
    }

    public string LeagueId
    {
        get { return _prototype.id; }
    }

    public int OfficialTop
    {
        get { return _prototype.officialTop; }
    }

    public int OfficialBottom
    {
        get { return _prototype.officialBottom; }
    }

    public int PromotionAt
    {
        get { return _prototype.promotionAt; }
    }

    public string Group
    {
        get { return _prototype.group; }
    }

    public int MaxCohortSize
    {
        get { return _prototype.maxCohortCap; }
    }

    public int MaxBattles
    {
        get { return _prototype.pvpMaxArenaBattles; }
    }

    public System.Collections.Generic.List<int>  BattleBounties
    {
        // Returns the prototype's own list, so a caller who edits it changes the prototype.
        get { return _prototype.battleBounties; }
    }

    public int GetMaxBattleBounties()
    {
        // Copies the bounty list to an array and returns its largest value, so [50, 100, 75] gives
        // 100.
        return UnityEngine.Mathf.Max(_prototype.battleBounties.ToArray());
    }

    public string PromoteCardId
    {
        get { return _prototype.promoteCardId; }
    }

    public System.Collections.Generic.List<string> RewardDescriptions
    {
        get { return _prototype.rewardDesc; }
    }
}
