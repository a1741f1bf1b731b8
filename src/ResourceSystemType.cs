/// <summary>
/// Resource-system categories numbered implicitly from None 0 to STREET 4.
/// </summary>
public enum ResourceSystemType
{
    None,
    Card,
    HuoDong,
    Data,
    STREET,
}
