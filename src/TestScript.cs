/*
 * Declares the enums for choosing an AI target and for comparing values, each with a Chinese-named
 * twin, plus an empty MonoBehaviour.
 */
using UnityEngine;

#region 定义相关
public enum AIGetTargetType
{
    GetTargetInOverall = 0,                                 //获取全局目标
    GetMyself = 1,                                          //获取自身
    GetCurrentRole = 2,                                     //获取主角
    GetEenmyWithLowestHealth = 3,                           //获取血量最低的敌人
    GetEnemyRandom = 4,                                     //屏幕内随机敌人为目标
    GetEnemyWithClosest = 5,                                //屏幕内最近敌人为目标
    GetEnemyWithHighestAttack = 6,                          //屏幕内攻击力最高的敌人为目标
    GetEnemyWithClosestInSkillRange = 7,                    //当前选中技能有效范围内最近敌人
    GetEnemyWithRandomInSkillRange = 8,                     //当前选中技能有效范围内随机敌人
}

/// <summary>
/// Each member has the same number as its AIGetTargetType counterpart, so a cast maps one enum to
/// the other.
/// </summary>
public enum AIGetTargetChineseType
{
    获取全局目标 = 0,                                 //获取全局目标
    获取自身 = 1,                                          //获取自身
    获取主角 = 2,                                     //获取主角
    获取血量最低的敌人 = 3,                           //获取血量最低的敌人
    屏幕内随机敌人为目标 = 4,                                     //屏幕内随机敌人为目标
    屏幕内最近敌人为目标 = 5,                                //屏幕内最近敌人为目标
    屏幕内攻击力最高的敌人为目标 = 6,                          //屏幕内攻击力最高的敌人为目标
    当前选中技能有效范围内最近敌人 = 7,                    //当前选中技能有效范围内最近敌人
    当前选中技能有效范围内随机敌人 = 8,                     //当前选中技能有效范围内随机敌人
}

public enum AICompareType
{
    Less,
    LessEqual,
    Bigger,
    BiggerEqual,
    Equal,
    NotEqual,
}

/// <summary>
/// Has no explicit values, so it lines up with AICompareType only through declaration order, with
/// Less and 小于 both 0.
/// </summary>
public enum AICompareChineseType
{
    小于,
    小于等于,
    大于,
    大于等于,
    等于,
    不等于,
}

#endregion
/// <summary>
/// Start and OnGUI are empty, so attaching this component to an object has no effect.
/// </summary>
public class TestScript : MonoBehaviour
{
    void Start()
    {

    }

    void OnGUI()
    {
    }



}
