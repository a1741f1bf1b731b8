/// <summary>
/// Seven list kinds with explicit values 0 through 6.
/// </summary>
public enum BlackListType
{
    TenDraw = 0,
    RoyalDuel = 1,
    ShakeTree = 2,
    CouldLogin = 3,
    ThreeVsThree = 4,   // 3v3
    OneVsOne = 5,   // 1v1
    CP = 6,   // CP大会
}
