/// <summary>
/// The character a card stands for; all tiers of one character share a base.
/// </summary>
public class CardBasePrototype
{
    public string id;
    public string name;
    public bool includePVP;
    public bool soulbound;
}
