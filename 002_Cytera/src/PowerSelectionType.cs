/// <summary>
/// Which of a card's powers an action uses: its standard attack or a special power.
/// </summary>
public enum PowerSelectionType
{
    STANDARD,
    SPECIAL
}
