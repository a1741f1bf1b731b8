/*
 * State passive that adds a buff to its owner whenever the owner uses the big skill whose index
 * matches parameter 2. Init reads that index and the buff type from parameters 2 and 3.
 * OnBigSkillByIndex calls CreateBuff on a match, and CreateBuff builds the buff from parameter 4.
 * End ends a buff of that type whose Level is 5 or lower.
 */
using PG;
using UnityEngine;

/// <summary>
/// 使用某技能时获得Buff
/// </summary>
public class PassiveSkillStateUseSkillToBuff : PassiveSkillState
{
    private int _skillIndex;
    private int _buffTypeInt;

    public PassiveSkillStateUseSkillToBuff() : base()
    {

    }

    public override void Init(PassiveSkillController manager, string param)
    {
        base.Init(manager, param);
        _passiveSkillType = PassiveSkillType.UseSkillToBuff;

        // With fewer than five parameters both values stay 0, and CreateBuff returns without
        // adding anything.
        if (_params.Length >= 5)
        {
            int.TryParse(_params[2], out _skillIndex);
            int.TryParse(_params[3], out _buffTypeInt);
        }
    }

    public void CreateBuff()
    {
        if (_params.Length < 5)
        {
            return;
        }

        BuffParamBase buffParam = BuffFactory.Instance.CreateBuffParam((BuffType)_buffTypeInt, _params[4]);
        // The owner is both target and source, and 5 is passed where End checks Level <= 5.
        _manager.Character.AddBuff((BuffType)_buffTypeInt, buffParam, true, 5, this._manager.Character);
    }

    public override bool End()
    {
        if (!base.End())
        {
            return false;
        }

        BuffBase buff = _manager.Character.GetBuff((BuffType)_buffTypeInt);
        if (buff != null && buff.Level <= 5)
        {
            buff.End();
        }

        return true;
    }

    public override void OnBigSkillByIndex(int index)
    {
        base.OnBigSkillByIndex(index);
        if (_skillIndex == index)
        {
            this.CreateBuff();
        }
    }
}
