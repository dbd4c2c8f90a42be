namespace Cytera.MobileNetwork
{
    /// <summary>
    /// Called with a currency and the delta applied to it.
    /// </summary>
    public delegate void CurrencyUpdatedDelegate(CurrencyType currencyType, int delta);
}
