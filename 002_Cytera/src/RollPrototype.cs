using System.Collections.Generic;

/// <summary>
/// A roll draws a number below maxRange and takes the first item whose maxRange reaches it, so the
/// items are sorted by ascending maxRange.
/// </summary>
public class RollPrototype
{
    public string id;
    public int maxRange;
    public List<RollItemPrototype> items = new List<RollItemPrototype>();
}
