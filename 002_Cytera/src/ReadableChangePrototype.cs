using System.Collections.Generic;

/// <summary>
/// A player change described by data; type names the change class (type + "Change").
/// </summary>
public class ReadableChangePrototype
{
    public ReadableChangeType type;
    public int amount;
    public List<string> parameters = new List<string>();
    public string bonusFlag;

    /// <summary>
    /// Changes that grant or unlock one item get the add-item prototype, which also carries the item
    /// key and the filters.
    /// </summary>
    public static ReadableChangePrototype GetReadableChange(ReadableChangeType type, int amount, List<string> parameters, string bonus)
    {
        ReadableChangePrototype proto;
        switch (type)
        {
            case ReadableChangeType.AddCard:
            case ReadableChangeType.AddPart:
            case ReadableChangeType.UnlockMissionChapter:
            case ReadableChangeType.CARD:
                proto = new ChangeAddItemPrototype();
                break;
            default:
                proto = new ReadableChangePrototype();
                break;
        }
        proto.type = type;
        proto.amount = amount;
        proto.parameters = parameters;
        proto.bonusFlag = bonus;
        return proto;
    }
}
