using SimpleJSON;

/// <summary>
/// A real player as a helper: an ally befriended after a mission (MissionHelperRewardsFrame), or a
/// wanderer sent by the server (CommandGetHelpers). It keeps the player's name, level, arena record
/// and the card it lends. DummyHelper builds on it for a made-up helper.
/// </summary>
public class FriendInstance : IMissionHelper
{
    private readonly HelperType _type;
    protected string _name;
    protected int _level;
    private readonly int _trophyCount;
    private readonly string _league;
    protected BaseCardInstance _helperCard;
    private int _battles;

    public FriendInstance(IMissionHelper helper)
    {
        _type = HelperType.Ally;
        _name = helper.GetName();
        _level = helper.GetLevel();
        _trophyCount = helper.GetTrophyCount();
        _league = helper.GetLeague();
        _helperCard = helper.GetHelperCard();
    }

    /// <summary>
    /// From a server helper entry: name, level, battles, trophies, league and card (prototypeId,
    /// level).
    /// </summary>
    public FriendInstance(JSONNode data, HelperType type)
    {
        _type = type;
        _name = (string)data["name"];
        _level = data["level"].AsInt;
        _battles = data["battles"].AsInt;
        _trophyCount = data["trophies"].AsInt;
        _league = (string)data["league"];
        JSONNode card = data["card"];
        _helperCard = new NPCCardInstance(GameManager.DataManager.GetCard((string)card["prototypeId"]), card["level"].AsInt);
    }

    /// <summary>
    /// A helper with no arena record; the subclass names it and gives it its card.
    /// </summary>
    protected FriendInstance(HelperType type)
    {
        _type = type;
        _league = GameConstants.LEAGUE_NOT_QUALIFIED;
    }

    public HelperType GetHelperType()
    {
        return _type;
    }

    public string GetName()
    {
        return _name;
    }

    public int GetLevel()
    {
        return _level;
    }

    public int GetBattles()
    {
        return _battles;
    }

    public int GetTrophyCount()
    {
        return _trophyCount;
    }

    public string GetLeague()
    {
        return _league;
    }

    public virtual BaseCardInstance GetHelperCard(bool checkValid = false, MissionOperationInstance operation = null)
    {
        if (checkValid && !operation.CheckHelperValid(_helperCard))
        {
            return null;
        }
        return _helperCard;
    }

    /// <summary>
    /// A real player always lends the same card, so there is nothing to draw again.
    /// </summary>
    public virtual void ResetHelperCard()
    {
    }

    public int PlayerReward()
    {
        return GameManager.DataManager.GetPropAsInt(_type == HelperType.Wanderer ? PropConstants.WandererPlayerBonus : PropConstants.FriendPlayerBonus);
    }

    public int HelperReward()
    {
        return GameManager.DataManager.GetPropAsInt(_type == HelperType.Wanderer ? PropConstants.WandererHelperBonus : PropConstants.FriendHelperBonus);
    }

    public void UseInBattle()
    {
        _battles++;
    }
}
