/// <summary>
/// Six equip slots valued 1 through 6, matching EquipType's values.
/// </summary>
public enum EquipChineseType
{
    武器 = 1,
    衣服 = 2,
    鞋子 = 3,
    配件1 = 4,
    配件2 = 5,
    配件3 = 6
}
