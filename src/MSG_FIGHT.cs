/*
 * Fight event ids numbered 0 to 9 in declared order; the first two are explicit and the rest count
 * on from LEVEL_WAVE_ALL_DIE = 1.
 */
using System.Runtime.CompilerServices;

/**
 * 定义战斗操作中的错误提示信息枚举
 */
public enum MSG_FIGHT
{
    START_SPWAWN_LEVEL_CHARACTER = 0,        /*关卡中侠客开始出生*/
    LEVEL_WAVE_ALL_DIE = 1,                  /*波次中所有单位全部死亡*/
    /// <summary>
    /// Values are implicit from here on, so inserting a member above shifts every later id.
    /// </summary>
    BATI_VERTIGO,                            /*霸体眩晕*/
    MAIN_ROLE_END_SKILL,                     /*主角技能放完*/
    UPDATE_ROLE_HEALTH,                      /*更新侠客血量*/
    REALIVE_SUCCESS,                         /*复活成功*/
    BIG_SKILL_BY_INDEX,                      /*放大招*/
    FIRST_SPAWN_APPEAR,                      /*首次进关的sapwnPoint上出现*/
    FIRST_SPAWN_APPEAR_BY_PROXY,             /*首次进关通过代理的方式来出现*/
    CHANGE_WPON_STATE_SUCCESS					/*表身的时候变更武器状态*/
}
