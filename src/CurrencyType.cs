/// <summary>
/// Four currencies valued 0 through 3.
/// </summary>
public enum CurrencyType
{
    RMB = 0,
    Dollar = 1,
    HKDollar = 2,
    NTC = 3
}
