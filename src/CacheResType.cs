/// <summary>
/// Cache groups valued -1 (None) through 10 (Fx), with no gaps between them.
/// </summary>
public enum CacheResType
{
    None = -1,
    Resistent = 0,
    Hero = 1,
    Adventure = 2,
    WuLinDaHui = 3,
    HuaShanLunJian = 4,
    CaveRush = 5,
    WuGong = 6,
    HeroCard_Simple = 7,
    FixedObj = 8,   // 通过单独接口加载的固定物体
    Hud = 9,
    Fx = 10,
}
