/// <summary>
/// Fixed (also named Ordered) plays the pools in their listed order; Random draws from them.
/// </summary>
public enum MissionSelectionType
{
    Fixed,
    Random,
    Ordered = Fixed
}
