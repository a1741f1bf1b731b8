/*
 * Sentinel seat codes, all negative and distinct from one another.
 */
using UnityEngine;

// 座位号相关
// -99：敌人，-999：玩家自己，-98：随机位置
public enum PosDefine
{
    EnemyPos = -99,
    SelfPos = -999,
    RanPos = -98
};
