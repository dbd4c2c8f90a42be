/// <summary>
/// A scrolled child that builds its content late, when it comes near the visible range.
/// </summary>
public interface IScrollingSetup
{
    void ScrollingSetup();
}
