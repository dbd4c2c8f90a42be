/// <summary>
/// Choices for a mission's allowHelpers and allowContinue fields: Always, First, Repeat.
/// </summary>
public enum MissionMasteryOption
{
    Always,
    First,
    Repeat
}
