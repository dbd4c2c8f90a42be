/// <summary>
/// A snapshot of a player card's shown values, taken before a change so the screens can show the
/// difference.
/// </summary>
public class CardData
{
    public int id;
    public string cardName;
    public int level;
    public int attack;
    public int health;
    public bool seen;
    public string powerName;
    public string status;
    public string description;
}
