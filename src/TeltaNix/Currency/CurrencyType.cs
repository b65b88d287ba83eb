namespace TeltaNix.Currency
{
    /// <summary>
    /// The index of each currency in CurrencyManager.
    /// </summary>
    public enum CurrencyType
    {
        GEM,
        TROPHY
    }
}
