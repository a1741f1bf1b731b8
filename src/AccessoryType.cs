/// <summary>
/// Six members numbered 1 through 6; none is 0, so default(AccessoryType) names no member.
/// </summary>
public enum AccessoryType
{
    TouShi = 1,
    ShouShi = 2,
    BeiShi = 3,
    Anqi = 4,
    YaoBu = 5,
    YaoShi = 6
}
