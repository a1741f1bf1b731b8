/// <summary>
/// Four coin kinds valued 0 through 3, with None first.
/// </summary>
public enum COIN_TYPE
{
    None = 0,
    Gold = 1,
    Gem = 2,
    integration = 3,
}
