/// <summary>
/// The two declared mission kinds: Story and Special.
/// </summary>
public enum MissionType
{
    Story,
    Special
}
