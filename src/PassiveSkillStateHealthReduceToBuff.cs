/*
 * State passive that adds a buff to its owner while health is at or below a percentage threshold
 * and ends it when health climbs back. Init reads the threshold and buff type from parameters 2
 * and 3, and the buff's own parameter string is parameter 4. Update checks the health ratio on
 * each call and toggles _createBuff. End ends the buff if one is still present.
 */
using PG;
using UnityEngine;

public class PassiveSkillStateHealthReduceToBuff : PassiveSkillState
{
    /// <summary>
    /// True while this skill has added its buff, so the buff is not added again on every update.
    /// </summary>
    private bool _createBuff;
    private int _edge;
    private int _buffTypeInt;

    public PassiveSkillStateHealthReduceToBuff() : base()
    {

    }

    public override void Init(PassiveSkillController manager, string param)
    {
        base.Init(manager, param);

        _passiveSkillType = PassiveSkillType.HealthReduceToBuff;
        _createBuff = false;
        if (_params.Length >= 5)
        {
            int.TryParse(_params[2], out _edge);
            int.TryParse(_params[3], out _buffTypeInt);
        }
    }

    public override void Trigger()
    {
        base.Trigger();
       
    }

    public override bool Update()
    {
        if (!base.Update())
        {
            return false;
        }

        if (_params.Length < 5)
        {
            return false;
        }

        if (!_createBuff)
        {
            // For example, with edge 40, 400 of 1000 health adds the buff built from the fifth
            // parameter, passing 5 where End later checks buff.Level <= 5.
            if ((float)_manager.Character.CharacterUnit.CurHealth / _manager.Character.CharacterUnit.MaxHealth <= (float)_edge / 100)
            {
                BuffParamBase buffParam = BuffFactory.Instance.CreateBuffParam((BuffType)_buffTypeInt, _params[4]);
                _manager.Character.AddBuff((BuffType)_buffTypeInt, buffParam, true, 5, this._manager.Character);

                _createBuff = true;
            }
        }
        else
        {
            // Because this uses >=, at exactly the threshold the buff is ended and added again on
            // alternate updates.
            if ((float)_manager.Character.CharacterUnit.CurHealth / _manager.Character.CharacterUnit.MaxHealth >= (float)_edge / 100)
            {
                BuffBase buff = _manager.Character.GetBuff((BuffType)_buffTypeInt);
                // Only a buff with Level 5 or lower is ended, so a higher-level buff of the same
                // type stays.
                if (buff != null && buff.Level <= 5)
                {
                    buff.End();
                }

                _createBuff = false;
            }
        }

        return true;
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
}
