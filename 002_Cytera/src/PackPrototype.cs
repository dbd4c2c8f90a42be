/// <summary>
/// A pack (crate) whose opening grants the reward it names.
/// </summary>
public class PackPrototype
{
    public string id;
    public string title;
    public string desc;
    public string fbxObject;
    public string reward;
}
