using UnityEngine;

/// <summary>
/// None is -1 and Empty is 0, so a zeroed cell reads as Empty.
/// </summary>
public enum ExploreItemType
{
    None = -1,
    Empty = 0,      // 空
    Treasure = 1,     // 宝箱
    Trap = 2,         // 陷阱
    HP_Vial = 3,      // 血瓶
    Thief = 4,        // 盗贼
    Door = 5,           // 大门
    ThiefWithDoor = 6,
    Item = 1,         // 宝箱（同Treasure）
}
