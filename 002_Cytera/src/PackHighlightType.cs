/// <summary>
/// Highlight choices for a pack; None is the value for no highlight.
/// </summary>
public enum PackHighlightType
{
    None,
    Starter,
    TapJoy
}
