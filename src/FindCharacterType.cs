/*
 * Three search orders valued 0, 1 and 2.
 */
using System;

public enum FindCharacterType
{
    Random = 0,
    Closest = 1,
    BloodLowest = 2,    // 血量排序，从低到高
}
