/// <summary>
/// A battle event that produces flying text when the event sequencer plays it.
/// </summary>
public interface IFlyingTextGenerator
{
    void GenerateFlyingText(IFlyingTextActor actor, IFlyingTextActor target);
}
