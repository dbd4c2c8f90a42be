/// <summary>
/// Soft is a second name for SoftMoney, sharing its value, zero.
/// </summary>
public enum CurrencyType
{
    SoftMoney,
    HardMoney,
    PvpMoney,
    RealMoney,
    Soft = SoftMoney
}
