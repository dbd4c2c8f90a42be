/// <summary>
/// Each name is the class name of its player change without "Change".
/// </summary>
public enum ReadableChangeType
{
    AddCard,
    AddPart,
    UnlockMissionChapter,
    ModifySoftMoney,
    ModifyHardMoney,
    ModifyPvpMoney,
    ModifyXP,
    ModifyPvpXP,
    ModifyEnergy,
    ModifyMaxEnergy,
    ModifyMaxCards,
    ModifyMaxParts,
    ModifyMaxFriends,
    ModifyShields,
    CARD
}
