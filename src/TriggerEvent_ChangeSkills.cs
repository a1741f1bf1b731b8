/*
 * Trigger event that switches the owner's weapon state through its skill controller. The
 * parameters are split but only checked for null, and End follows in both cases. PreLoad only
 * parses the parameters, and only when a fight mode is active.
 */
using UnityEngine;

public class TriggerEvent_ChangeSkills : TriggerEventBase
{
    private int _temp;
    private int[] normalSkills;
    private int[] bigSkills;
    private string animatorNames;
    public TriggerEvent_ChangeSkills()
    {

    }

    public override void Init(CharacterBase character)
    {
        base.Init(character);
    }

    public override void Trigger(string paramStr, char split = ';')
    {
        base.Trigger(paramStr, split);
        if (_paramStrs == null)
        {
            End();
            return;
        }
        _character.SkillCtrl.ChangeWponState();
        End();
    }

    public override void End()
    {
        base.End();
    }

    public override void PreLoad(string paramStr)
    {
        base.PreLoad(paramStr);
        if (FightManager.Instance.CurFightMode == null)
        {
            return;
        }

        _paramStr = paramStr;
        _paramStrs = Util.GetStringArrayFromString(paramStr, ';');
        if (_paramStrs == null || _paramStrs.Length < 1)
        {
            return;
        }
    }
}
