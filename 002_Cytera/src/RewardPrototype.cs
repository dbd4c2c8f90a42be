using System.Collections.Generic;

/// <summary>
/// A reward rolls each of its rolls once.
/// </summary>
public class RewardPrototype
{
    public string id;
    public List<string> rolls = new List<string>();
}
