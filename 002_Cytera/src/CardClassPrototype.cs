using System.Collections.Generic;

/// <summary>
/// A card class's level table, sorted by ascending level and startXP.
/// </summary>
public class CardClassPrototype
{
    public string id;
    public List<CardClassLevelPrototype> levels = new List<CardClassLevelPrototype>();
}
