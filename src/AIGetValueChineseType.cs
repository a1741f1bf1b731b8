/// <summary>
/// Twenty members numbered implicitly 0 through 19, in the same order as AIGetValueType, so a cast
/// between the two keeps the position.
/// </summary>
public enum AIGetValueChineseType
{
    获取我的X坐标,
    获取我的Y坐标,
    获取我的当前的朝向,
    获取我的出生朝向,
    获取我的出生X坐标,
    获取我的出生Y坐标,
    获取目标的X坐标,
    获取目标的Y坐标,
    获取目标当前的朝向,
    获取目标的出生朝向,
    获取目标的出生X坐标,
    获取目标的出生Y坐标,
    获取当前副本持续时间,
    获取目标出生到现在的时间_单位s,
    获取屏幕中间X坐标_可行走区域中间,
    获取屏幕中间Y坐标_可行走区域中间,
    获取屏幕左侧X坐标,
    获取屏幕右侧X坐标,
    获取目标的当前血量百分比,
    获取打我的人的ID,
}
