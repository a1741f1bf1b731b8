/// <summary>
/// Four explicit values 0 through 3, one fewer than AISetValueType has.
/// </summary>
public enum AISetValueChineseType
{
    赋值 = 0,
    Get = 1,
    变量 = 2,
    运算 = 3,
}
