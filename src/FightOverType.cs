/*
 * Three distinct values, 0 through 2, spread across four names.
 */
using UnityEngine;

public enum FightOverType
{
    NormalOver = 0,
    DisConnnectOver = 1,
    TimeOutOver = 2,
    Normal = 0,     // 正常结束（同NormalOver）
}
