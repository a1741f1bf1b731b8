/*
 * Picks a character for the AI from the owner (obj1) and its current target (obj2) by one of
 * several strategies. Some strategies keep the current target, return the owner or the player
 * role, or hand the choice to CharacterManager. The rest scan candidates locally. The local scans
 * build on Enemies (alive, hostile to the owner and on screen) and EnemiesInSkillRange, which
 * narrows those to the rectangle of the owner's skill. An empty candidate list or a null owner
 * yields null.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// AI 选目标方法，方法名与 AIGetTargetType 的成员名一一对应（AIMethodMgr 按名字反射调用）。
/// 参数 obj1 为自己（CharacterBase），obj2 为当前目标；返回选中的角色，可能为 null。
/// </summary>
public class AIGetTargetMethod : AIMethodBase
{
    /// <summary>
    /// Keeps the current target while it is alive and otherwise switches to the player role; obj1
    /// is not read.
    /// </summary>
    private CharacterBase GetTargetInOverall(object obj1, object obj2)
    {
        CharacterBase current = obj2 as CharacterBase;
        if (AIBehaviorUtil.IsAlive(current))
        {
            return current;
        }
        return CharacterManager.Instance.Role;
    }

    private CharacterBase GetMyself(object obj1, object obj2)
    {
        return obj1 as CharacterBase;
    }

    private CharacterBase GetCurrentRole(object obj1, object obj2)
    {
        return CharacterManager.Instance.Role;
    }

    private CharacterBase GetEenmyWithLowestHealth(object obj1, object obj2)
    {
        CharacterBase self = obj1 as CharacterBase;
        return self == null ? null : CharacterManager.Instance.GetEenmyWithLowestHealth(self.CharacterType);
    }

    private CharacterBase GetEnemyRandom(object obj1, object obj2)
    {
        CharacterBase self = obj1 as CharacterBase;
        return self == null ? null : CharacterManager.Instance.GetEnemyRandom(self.CharacterType);
    }

    private CharacterBase GetEnemyWithClosest(object obj1, object obj2)
    {
        CharacterBase self = obj1 as CharacterBase;
        return self == null ? null : CharacterManager.Instance.GetEnemyWithClosest(self);
    }

    private CharacterBase GetEnemyWithHighestAttack(object obj1, object obj2)
    {
        CharacterBase result = null;
        // A null owner gives an empty list, so the loop is skipped and the result is null. The
        // strict ">" keeps the first enemy found among equal attacks.
        foreach (CharacterBase enemy in Enemies(obj1 as CharacterBase))
        {
            if (result == null || enemy.CharacterUnit.Attack > result.CharacterUnit.Attack)
            {
                result = enemy;
            }
        }
        return result;
    }

    private CharacterBase GetEnemyWithClosestInSkillRange(object obj1, object obj2)
    {
        // With a null owner, EnemiesInSkillRange returns an empty list, so self.GetPlanePosition2D
        // is never reached.
        CharacterBase self = obj1 as CharacterBase;
        CharacterBase result = null;
        float minDis = float.MaxValue;
        foreach (CharacterBase enemy in EnemiesInSkillRange(self))
        {
            float dis = Vector2.Distance(self.GetPlanePosition2D(), enemy.GetPlanePosition2D());
            // The strict "<" keeps the first enemy found among equal distances.
            if (dis < minDis)
            {
                minDis = dis;
                result = enemy;
            }
        }
        return result;
    }

    private CharacterBase GetEnemyWithRandomInSkillRange(object obj1, object obj2)
    {
        List<CharacterBase> enemies = EnemiesInSkillRange(obj1 as CharacterBase);
        // The integer Random.Range excludes its upper bound, so with 3 enemies the index is 0, 1
        // or 2.
        return enemies.Count == 0 ? null : enemies[Random.Range(0, enemies.Count)];
    }

    // 屏幕内活着的敌人
    private List<CharacterBase> Enemies(CharacterBase self)
    {
        List<CharacterBase> result = new List<CharacterBase>();
        if (self == null)
        {
            return result;
        }
        // Scans every group in AllCharacters, so the result follows that collection's iteration
        // order.
        foreach (var pair in CharacterManager.Instance.AllCharacters)
        {
            foreach (CharacterBase c in pair.Value)
            {
                // Hostility comes from the Enemy relation between the owner's and the candidate's
                // character types; enemies that are alive but off screen are left out.
                if (AIBehaviorUtil.IsAlive(c) && Common.IncludeCharacterType(EffectTargetType.Enemy, self.CharacterType, c.CharacterType)
                    && CharacterManager.Instance.IsInScreen(c))
                {
                    result.Add(c);
                }
            }
        }
        return result;
    }

    // 当前技能（没有时为第一个可用技能）有效范围内的敌人
    private List<CharacterBase> EnemiesInSkillRange(CharacterBase self)
    {
        List<CharacterBase> result = new List<CharacterBase>();
        if (self == null || self.SkillCtrl == null)
        {
            return result;
        }
        SkillData skillData = self.SkillCtrl.CurSkillData;
        if (skillData == null)
        {
            // With no skill in use, the skill at index 0 is looked up in the skill table; if
            // neither exists, no enemy qualifies.
            skillData = Ex.GetObject(DataManager.SkillData, self.SkillCtrl.GetSkillIdByIndex(0));
        }
        if (skillData == null)
        {
            return result;
        }
        foreach (CharacterBase enemy in Enemies(self))
        {
            // The range is built facing each enemy in turn, so a forward-reaching rectangle covers
            // both sides. For example, an owner at x 5 and an enemy at x 3 gives faceLeft true.
            bool faceLeft = enemy.GetPlanePosition2D().x < self.GetPlanePosition2D().x;
            Rect range = Common.SkillRangeParse(skillData.UseSkillRange, self.GetPlanePosition2D(), faceLeft);
            if (range.Contains(enemy.GetPlanePosition2D()))
            {
                result.Add(enemy);
            }
        }
        return result;
    }
}
