/// <summary>
/// Five implicit values 0 through 4; RandomRange_Set, at 4, has no member in AISetValueChineseType.
/// </summary>
public enum AISetValueType
{
    Normal_Set,
    GetmMthod_Set,
    SelfDefineVar_Set,
    Operation_Set,
    RandomRange_Set,
}
