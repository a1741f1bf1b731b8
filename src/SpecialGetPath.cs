/// <summary>
/// Special acquisition paths: None -1, then Shop 0 through ShouChong 3.
/// </summary>
public enum SpecialGetPath
{
    None =-1,
    Shop,
    TaoZhuang,
    HuoDong,
    ShouChong ,
}
