/// <summary>
/// An event announced by local notifications at its begin and end times, in minutes.
/// </summary>
public class NewsPrototype
{
    public double beginTimeMins;
    public string beginMessage;
    public double endTimeMins;
    public string endMessage;
}
