/*
 * State passive that grants another passive skill for a set number of seconds when the owner uses
 * the big skill at a configured index. Init reads the index, duration, effect flag and skill type
 * from parameters 2 to 5, and joins parameters 6 onward with '|' as the granted skill's parameter
 * string. OnBigSkillByIndex calls CreatePassiveSkill, which adds the skill, restarts _timing and
 * may show a looping effect. Update advances _timing while _createPS is set and calls
 * RemovePassiveSkill once the duration is reached, and End removes the skill as well.
 */
using PG;
using UnityEngine;

/// <summary>
/// 使用某技能时获得被动技能
/// </summary>
public class PassiveSkillStateUseSkillToPS : PassiveSkillState
{
    private int _skillIndex;
    private int _passiveSkillTypeInt;
    private float _passiveSkillTime;
    private string _pssiveSkillParam;
    /// <summary>
    /// Parsed with bool.TryParse, so only 'true' or 'false' text in any case is accepted; anything
    /// else leaves it false.
    /// </summary>
    private bool _createEfx;
    private bool _createPS;

    /// <summary>
    /// Seconds since the skill was granted. It is reset to 0 on each grant, so using the skill
    /// again while active restarts the full duration.
    /// </summary>
    private float _timing;

    public PassiveSkillStateUseSkillToPS()
        : base()
    {

    }

    public override void Init(PassiveSkillController manager, string param)
    {
        base.Init(manager, param);
        _passiveSkillType = PassiveSkillType.UseSkillToPS;

        if (_params.Length >= 6)
        {
            int.TryParse(_params[2], out _skillIndex);

            float.TryParse(_params[3], out _passiveSkillTime);

            bool.TryParse(_params[4], out _createEfx);
            int.TryParse(_params[5], out _passiveSkillTypeInt);

            _pssiveSkillParam = string.Empty;
            for (int i = 6; i < _params.Length; ++i)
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

    public override bool Update()
    {
        if (!base.Update())
        {
            return false;
        }

        if (_params.Length < 6)
        {
            return false;
        }
        
        if (_createPS)
        {
            this._timing += Time.deltaTime;

            // For example, a duration of 5 at 60 frames per second removes the skill after about
            // 300 updates.
            if(this._timing >= _passiveSkillTime)
            {
                this.RemovePassiveSkill();
            }
        }

        return true;
    }

    public void CreatePassiveSkill()
    {
        // Needs a seventh parameter, one more than Init and Update require, so at least one
        // parameter field follows the skill type.
        if (_params.Length < 7)
        {
            return;
        }

        PassiveSkillBase passiveSkillBase =  PassiveSkillManager.Instance.GetPassiveSkill(_manager.Character.PassiveSkillCtrl, (PassiveSkillType)this._passiveSkillTypeInt, this._pssiveSkillParam);
        // Each call adds a new instance to the owner's PassiveSkillCtrl.
        _manager.Character.PassiveSkillCtrl.AddPassiveSkill(passiveSkillBase);

        this._timing = 0;
        this._createPS = true;

        if (this._createEfx && Common.LoopPassiveSkillFxs.ContainsKey((PassiveSkillType)this._passiveSkillTypeInt))
        {
            if (_fx != null)
            {
                _fx.Return();
            }

            this._fx = this.CreateFxEffect(Common.LoopPassiveSkillFxs[(PassiveSkillType)this._passiveSkillTypeInt], this._manager.Character, this._manager.Character.GetMiddlePosition(), Vector3.zero, false);
        }
    }

    public void RemovePassiveSkill()
    {
        // With a NULL skill type this returns before clearing _createPS, so Update keeps calling
        // it on every update after the duration is reached.
        if (this._passiveSkillTypeInt == (int)PassiveSkillType.NULL)
        {
            return;
        }

        this._manager.Character.PassiveSkillCtrl.RemovePassiveSkill((PassiveSkillType)this._passiveSkillTypeInt);

        if (this._fx != null)
        {
            this._fx.Return();
        }
        this._createPS = false;
    }

    public override bool End()
    {
        if (!base.End())
        {
            return false;
        }

        this.RemovePassiveSkill();

        return true;
    }

    public override void OnBigSkillByIndex(int index)
    {
        base.OnBigSkillByIndex(index);
        if (_skillIndex == index)
        {
            this.CreatePassiveSkill();
        }
    }
}
