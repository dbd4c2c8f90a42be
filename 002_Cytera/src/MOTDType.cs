/// <summary>
/// Names of the screens a message of the day may list in motdType.
/// </summary>
public enum MOTDType
{
    Main,
    Mission
}
