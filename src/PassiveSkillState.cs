/*
 * State passive base: Init tags the global type State, which TriggerState and AddPassiveSkill look
 * for, and Trigger only marks the skill in use.
 */
using UnityEngine;

public class PassiveSkillState : PassiveSkillBase
{
    public override void Init(PassiveSkillController manager, string param)
    {
        base.Init(manager, param);

        _passiveSkillGlobalType = PassiveSkillGlobalType.State;
    }

    public virtual void Trigger()
    {
        _using = true;
    }

    public override bool End()
    {
        return  base.End();
    }
}
