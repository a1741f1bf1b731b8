/// <summary>
/// Shop tabs valued 0 to 4, then JiFen at 10.
/// </summary>
public enum HudShopType
{
    None = 0,
    DaoJu = 1,
    ZhaoCai = 2,
    LiBao = 3,
    ChongZhi = 4,
    JiFen = 10,
}
