/*
 * Casts one martial-art skill. Trigger clears the hit condition, stops movement and attempts the
 * cast. Update retries while the skill controller is idle and no cast has been accepted, and ends
 * once an accepted cast finishes or MaxTime passes. _triggered records whether TriggerSkill
 * accepted the cast, and hits are forwarded to ConditionIsSkillHit.
 */
using System.Collections.Generic;

/// <summary>
/// 使用武学：面向目标放出第 Index 个武学技能，放完或超时结束。
/// </summary>
public class AIBehaviorUseWuXue : StateBase
{
    /// <summary>
    /// True once TriggerSkill accepted the cast; reset on every Trigger.
    /// </summary>
    private bool _triggered;

    public override bool Trigger(Callback endCallback = null, bool isEventTrigger = false)
    {
        base.Trigger(endCallback, isEventTrigger);
        _triggered = false;
        SendMsgToCondition(ConditionType.ConditionIsSkillHit, false);
        AIBehaviorUtil.StopMove(AIBehaviorUtil.GetCharacter(this));
        TryUse();
        return true;
    }

    private void TryUse()
    {
        AIBehaviorParamUseWuXue param = _stateParam as AIBehaviorParamUseWuXue;
        CharacterBase character = AIBehaviorUtil.GetCharacter(this);
        if (character == null || character.SkillCtrl == null || character.NetWorkCtrl == null)
        {
            return;
        }
        List<SkillData> wuGongs;
        // A missing WuGongSkill list or an out-of-range Index casts nothing, leaving the state to
        // retry until MaxTime.
        if (!character.SkillCtrl.SkillDatas.TryGetValue(SkillDataType.WuGongSkill, out wuGongs) || param.Index < 0 || param.Index >= wuGongs.Count)
        {
            return;
        }
        // Unlike UseSkill, facing the target is unconditional here. It runs before TriggerSkill so
        // the passed Flipped reflects it.
        AIBehaviorUtil.FaceTo(character, AIBehaviorUtil.GetTarget(this));
        _triggered = character.NetWorkCtrl.TriggerSkill(wuGongs[param.Index].Id, character.Flipped);
    }

    public override void Update()
    {
        if (!Using)
        {
            return;
        }
        base.Update();
        CharacterBase character = AIBehaviorUtil.GetCharacter(this);
        if (character == null || _timing >= (_stateParam as AIBehaviorParamUseWuXue).MaxTime)
        {
            End();
            return;
        }
        if (!character.SkillCtrl.UsingSkill())
        {
            // An idle controller after an accepted cast means the skill has finished.
            if (_triggered)
            {
                End();
                return;
            }
            TryUse();
        }
    }

    public override void OnHitSuccess()
    {
        SendMsgToCondition(ConditionType.ConditionIsSkillHit, true);
    }
}
