/// <summary>
/// CanGet is 0 and is the default value.
/// </summary>
public enum FashionEquipType
{
    CanGet = 0,
    HasEquip = 1,
    CanEquip = 2
}
