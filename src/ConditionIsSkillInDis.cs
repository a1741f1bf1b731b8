/*
 * Passes when the target's plane position lies inside the rectangle that SkillRangeParse builds
 * from a skill's UseSkillRange text. A negative SkillIndex uses the first normal attack, and other
 * values use the indexed skill looked up in the skill table. The rectangle is built at the
 * character's own position, and whether the target is on the left is passed along. A missing
 * character, target, skill or range text fails the condition.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 技能是否在施法范围内：目标落在技能 UseSkillRange 的矩形里（朝目标一侧）。
/// </summary>
public class ConditionIsSkillInDis : ConditionBase
{
    public override bool Pass()
    {
        CharacterBase character = Character;
        CharacterBase target = Target;
        if (character == null || target == null || character.SkillCtrl == null)
        {
            return false;
        }
        int index = (_param as ConditionIsSkillInDisParam).SkillIndex;
        SkillData skillData = null;
        if (index < 0)
        {
            List<SkillData> normals = character.SkillCtrl.NormalSkillDatas();
            skillData = normals.Count > 0 ? normals[0] : null;
        }
        else
        {
            skillData = Ex.GetObject(DataManager.SkillData, character.SkillCtrl.GetSkillIdByIndex(index, true));
        }
        if (skillData == null || string.IsNullOrEmpty(skillData.UseSkillRange))
        {
            return false;
        }
        Vector2 selfPos = character.GetPlanePosition2D();
        Vector2 targetPos = target.GetPlanePosition2D();
        Rect range = Common.SkillRangeParse(skillData.UseSkillRange, selfPos, targetPos.x < selfPos.x);
        return range.Contains(targetPos);
    }
}
