/*
 * Casts skills for the AI. Trigger resets the count, clears the skill-hit condition, stops
 * movement and attempts a first cast. Update casts again whenever the skill controller is idle, or
 * for normal attacks while the combo link is open, until Times accepted casts or MaxTime. _count
 * is shared between TryUse and Update; TryUse also sets it to Times to signal there is nothing to
 * cast. OnHitSuccess forwards hits to the ConditionIsSkillHit condition.
 */
using System.Collections.Generic;

/// <summary>
/// 使用技能攻击对手：面向目标放技能（普通攻击可连击），技能放完或超时结束。
/// 命中时通知“技能是否命中”条件。
/// </summary>
public class AIBehaviorUseSkill : StateBase
{
    /// <summary>
    /// Casts accepted by TriggerSkill since Trigger; for normal attacks it also selects the next
    /// combo stage.
    /// </summary>
    private int _count;

    public override bool Trigger(Callback endCallback = null, bool isEventTrigger = false)
    {
        base.Trigger(endCallback, isEventTrigger);
        _count = 0;
        // Resetting the hit flag keeps a hit from an earlier use from satisfying the condition for
        // this one.
        SendMsgToCondition(ConditionType.ConditionIsSkillHit, false);
        AIBehaviorUtil.StopMove(AIBehaviorUtil.GetCharacter(this));
        TryUse();
        return true;
    }

    public override void Update()
    {
        if (!Using)
        {
            return;
        }
        base.Update();
        AIBehaviorParamUseSkill param = _stateParam as AIBehaviorParamUseSkill;
        CharacterBase character = AIBehaviorUtil.GetCharacter(this);
        if (character == null || character.SkillCtrl == null || _timing >= param.MaxTime)
        {
            End();
            return;
        }
        bool busy = character.SkillCtrl.UsingSkill();
        // For normal attacks (SkillIndex < 0), NormalEndLink lets the next combo stage start while
        // the previous one is still busy.
        if (!busy || (param.SkillIndex < 0 && character.SkillCtrl.NormalEndLink))
        {
            // With enough casts done, a busy controller just waits, so the last attack finishes
            // before End.
            if (_count >= param.Times)
            {
                if (!busy)
                {
                    End();
                }
                return;
            }
            TryUse();
        }
    }

    private void TryUse()
    {
        AIBehaviorParamUseSkill param = _stateParam as AIBehaviorParamUseSkill;
        CharacterBase character = AIBehaviorUtil.GetCharacter(this);
        if (character == null || character.SkillCtrl == null || character.NetWorkCtrl == null)
        {
            return;
        }
        int skillId = 0;
        if (param.SkillIndex < 0)
        {
            List<SkillData> normals = character.SkillCtrl.NormalSkillDatas();
            if (normals.Count > 0)
            {
                // Combo example: with 3 normal skills and Times 5, the accepted casts pick skills
                // 0, 1, 2, 0, 1. A rejected cast leaves _count unchanged and retries the same
                // stage.
                skillId = normals[_count % normals.Count].Id;
            }
        }
        else
        {
            skillId = character.SkillCtrl.GetSkillIdByIndex(param.SkillIndex);
        }
        // Zero means no usable skill. Jumping _count to Times makes Update end as soon as the
        // controller is idle instead of retrying until MaxTime.
        if (skillId == 0)
        {
            // 没有可放的技能
            _count = param.Times;
            return;
        }
        if (param.FaceTarget)
        {
            // Facing happens before TriggerSkill so the Flipped value passed with the cast
            // reflects the new facing.
            AIBehaviorUtil.FaceTo(character, AIBehaviorUtil.GetTarget(this));
        }
        // Only an accepted trigger counts, so a rejected cast is tried again on a later idle
        // frame.
        if (character.NetWorkCtrl.TriggerSkill(skillId, character.Flipped))
        {
            _count++;
        }
    }

    public override void OnHitSuccess()
    {
        SendMsgToCondition(ConditionType.ConditionIsSkillHit, true);
    }
}
