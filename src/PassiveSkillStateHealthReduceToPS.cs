/*
 * State passive that grants its owner another passive skill while health is at or below a
 * percentage threshold and takes it away when health rises again. Init reads the threshold and the
 * granted skill type from parameters 2 and 3, and joins parameters 4 onward with '|' as the
 * granted skill's parameter string. Update checks the health ratio on each call and toggles
 * _skillGranted. It adds the skill through PassiveSkillManager and the owner's PassiveSkillCtrl
 * and plays a looping effect when one is registered. End removes the granted skill type.
 */
using PG;
using UnityEngine;

/// <summary>
/// 血量减少到被动技能
/// </summary>
public class PassiveSkillStateHealthReduceToPS : PassiveSkillState
{
    /// <summary>
    /// Marks that the passive skill has been granted.
    /// </summary>
    private bool _skillGranted;
    private int _edge;
    private int _passiveSkillTypeInt;
    /// <summary>
    /// Parameter string for the granted skill; e.g. the parameters a|b|40|6|x|y give 'x|y'. It
    /// stays null when there are fewer than five parameters.
    /// </summary>
    private string _pssiveSkillParam;

    public PassiveSkillStateHealthReduceToPS()
        : base()
    {

    }

    public override void Init(PassiveSkillController manager, string param)
    {
        base.Init(manager, param);

        _passiveSkillType = PassiveSkillType.HealthReduceToPS;
        _skillGranted = false;

        if (_params.Length >= 5)
        {
            int.TryParse(_params[2], out _edge);
            int.TryParse(_params[3], out _passiveSkillTypeInt);

            _pssiveSkillParam = string.Empty;
            for (int i = 4; i < _params.Length; ++i)
            {
                if (i < _params.Length - 1)
                {
                    _pssiveSkillParam += _params[i] + "|";
                }
                else
                {
                    _pssiveSkillParam += _params[i];
                }
            }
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

        if (!_skillGranted)
        {
            if ((float)_manager.Character.CharacterUnit.CurHealth / _manager.Character.CharacterUnit.MaxHealth <= (float)_edge / 100)
            {
                
                // A NULL skill type still sets _skillGranted, so nothing is granted again until
                // health first rises back.
                if (_passiveSkillTypeInt != (int)PassiveSkillType.NULL)
                {
                    PassiveSkillBase passiveSkillBase = PassiveSkillManager.Instance.GetPassiveSkill(_manager.Character.PassiveSkillCtrl, (PassiveSkillType)_passiveSkillTypeInt, _pssiveSkillParam);
                    _manager.Character.PassiveSkillCtrl.AddPassiveSkill(passiveSkillBase);

                    if (Common.LoopPassiveSkillFxs.ContainsKey((PassiveSkillType)_passiveSkillTypeInt))
                    {
                        // Any earlier effect is returned before a new one is stored in _fx.
                        if (_fx != null)
                        {
                            _fx.Return();
                        }
                        this._fx = this.CreateFxEffect(Common.LoopPassiveSkillFxs[(PassiveSkillType)_passiveSkillTypeInt], _manager.Character, _manager.Character.GetMiddlePosition(), Vector3.zero, false);
                    }
                }

                _skillGranted = true;
            }
        }
        else
        {
            // Because this uses >=, at exactly the threshold the skill is granted and removed on
            // alternate updates.
            if ((float)_manager.Character.CharacterUnit.CurHealth / _manager.Character.CharacterUnit.MaxHealth >= (float)_edge / 100)
            {
                if (_passiveSkillTypeInt != (int)PassiveSkillType.NULL)
                {
                    _manager.Character.PassiveSkillCtrl.RemovePassiveSkill((PassiveSkillType)_passiveSkillTypeInt);
                }

                if (_fx != null)
                {
                    _fx.Return();
                }

                _skillGranted = false;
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

        // End removes the configured skill type whether or not it is currently granted.
        if (this._passiveSkillTypeInt != (int)PassiveSkillType.NULL)
        {
            _manager.Character.PassiveSkillCtrl.RemovePassiveSkill((PassiveSkillType)this._passiveSkillTypeInt);
        }

        return true;
    }
}
