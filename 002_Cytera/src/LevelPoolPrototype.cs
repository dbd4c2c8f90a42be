using System.Collections.Generic;

/// <summary>
/// The level files a mission draws from, and the blueprint its battles are built on.
/// </summary>
public class LevelPoolPrototype
{
    public string id;
    public string blueprint;
    public List<string> levels = new List<string>();
}
