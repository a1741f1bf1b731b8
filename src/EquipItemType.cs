/// <summary>
/// Three members valued 0, 1 and 2, so Type1 is 0, not 1.
/// </summary>
public enum EquipItemType
{
    Type1 = 0,
    Type2 = 1,
    Type3 = 2
}
