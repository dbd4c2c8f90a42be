namespace Cytera.MobileNetwork
{
    /// <summary>
    /// Unit a countdown is kept in; the countdown source holds one but names no value.
    /// </summary>
    public enum TimeScale
    {
    }
}
