/*
 * Mix passive base: Init tags the global type as Mix after the common parsing, and Trigger only
 * marks the skill in use.
 */
using UnityEngine;

public class PassiveSkillMixBase : PassiveSkillBase
{
    public override void Init(PassiveSkillController manager, string param)
    {
        base.Init(manager, param);

        _passiveSkillGlobalType = PassiveSkillGlobalType.Mix;
    }

    public virtual void Trigger()
    {
        _using = true;
    }

    public override bool End()
    {
        return base.End();
    }
}
