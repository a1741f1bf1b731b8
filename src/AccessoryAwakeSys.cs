/// <summary>
/// Names of the accessory awakening systems that count as precious (TimeDefine.IsPrecious).
/// </summary>
public static class AccessoryAwakeSys
{
    public const string AllAttribute = "AllAttribute";
    public const string ProDuce = "ProDuce";
}
