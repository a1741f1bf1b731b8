/// <summary>
/// Three distinct values, 0 through 2, spread across five names.
/// </summary>
public enum FashionEquipType
{
    CanGet = 0,
    HasEquip = 1,
    CanEquip = 2,
    None = 0,       //未拥有（同CanGet）
    NoEquip = 0,    //未拥有，需购买（同CanGet）
}
