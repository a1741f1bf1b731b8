/// <summary>
/// Four tabs valued 0 through 3.
/// </summary>
public enum DetailTabType
{
    Refine = 0,
    Quench = 1,
    JueXing = 2,
    TaoZhuang = 3
}
