/*
 * Runs an attack behaviour tied to one transition behaviour. Init stores that behaviour and caches
 * the character reached through its skill component controller. Trigger marks the attack in use
 * and fires the configured buff and event effects. End clears the flag and ends the transition
 * behaviour if it is still running. Trigger reads settings from the skill component's data and
 * from the character's scene data, so Init must run before Trigger, and subclasses call the base
 * Trigger first to keep these effects.
 */
using UnityEngine;


public class AttackBehaviorBase
{
    protected TransBehaviorBase _tranBehavior;
    protected CharacterBase _character;
    /// <summary>
    /// Trigger sets this to true and Init and End set it to false; Using exposes it read-only.
    /// </summary>
    protected bool _using;

    public AttackBehaviorBase()
    {

    }

    public bool Using
    {
        get
        {
            return _using;
        }
    }

    public TransBehaviorBase TranBehavior
    {
        get
        {
            return _tranBehavior;
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="transBehavior"></param>
    public virtual void Init(TransBehaviorBase transBehavior)
    {
        _using = false;

        _tranBehavior = transBehavior;
        // Cached so that Trigger and subclasses can reach the character directly; the whole
        // controller chain must be non-null when Init is called.
        _character = _tranBehavior.SkillCompCtrl.SkillCtrl.Character;
    }

    /// <summary>
    /// 触发
    /// </summary>
    public virtual void Trigger()
    {
        _using = true;

        //触发Buff
        if (_tranBehavior.SkillCompCtrl.Data.BuffType1 != (int)BuffType.NULL)
        {
            // Only the two effect types listed here add the first buff; any other effect type
            // skips it even when a buff type is set.
            if (_tranBehavior.SkillCompCtrl.Data.BuffEffectType1 == (int)BuffOffensiveType.SKILL_EFFECT_TYPE ||  _tranBehavior.SkillCompCtrl.Data.BuffEffectType1 == (int)BuffOffensiveType.SKILL_ADD_DUE_TYPE)
            {
                BuffParamBase buffParam = BuffFactory.Instance.CreateBuffParam((BuffType)_tranBehavior.SkillCompCtrl.Data.BuffType1, _tranBehavior.SkillCompCtrl.Data.BuffParam1);
                // For a skill flagged IsWuGong with a non-zero duration, the equipped entry for
                // the current skill extends the duration by UpgradeBuffAdd; e.g. BuffTime 3 plus
                // UpgradeBuffAdd 2 gives 5.
                if (buffParam.BuffTime != 0 && _tranBehavior.SkillCompCtrl.SkillCtrl.CurSkillData != null && _tranBehavior.SkillCompCtrl.SkillCtrl.CurSkillData.IsWuGong)
                {
                    WuGongData wgData = ProxyUser.Instance.GetEquipedWuGongDataBySkillId(_tranBehavior.SkillCompCtrl.SkillCtrl.CurSkillData.Id);
                    int wugongLvl=1;
                    if (wgData != null)
                    {
                        wugongLvl = (int)ProxyUser.Instance.RecLogin.UserInfo.WuGong[wgData.Id];
                        buffParam.BuffTime += wgData.UpgradeBuffAdd;
                    }
                }
                if (buffParam.BuffTime != 0)
                {
                    // The buff goes on the attacking character itself, which is also passed as the
                    // source; a duration of zero skips it.
                    _character.AddBuff((BuffType)_tranBehavior.SkillCompCtrl.Data.BuffType1, buffParam, true, 1, _character);
                }
            }
        }

        if (!string.IsNullOrEmpty(_character.OneCharacterData.SceneCharacterData.TriggerEventWhenSkillComp))
        {
            // TriggerEventWhenSkillComp is split on '|' into skill component id, event type and
            // argument string. The event fires only when the first field equals this component's
            // Data.Id, and the argument string is passed on with ';' as its separator. int.Parse
            // throws on a non-numeric field.
            string[] strs = Util.GetStringArrayFromString(_character.OneCharacterData.SceneCharacterData.TriggerEventWhenSkillComp, '|');
            if (strs != null && strs.Length >= 3)
            {
                if (int.Parse(strs[0]) == _tranBehavior.SkillCompCtrl.Data.Id)
                {
                    TriggerEventBase triggerEventBase = TriggerEventFactory.CreateTriggerEvent((TriggerEventType)int.Parse(strs[1]), _character);
                    triggerEventBase.Trigger(strs[2], ';');
                }
            }
        }

        //触发事件
        if (_tranBehavior.SkillCompCtrl != null && _tranBehavior.SkillCompCtrl.Data != null && !string.IsNullOrEmpty(_tranBehavior.SkillCompCtrl.Data.TriggerEvent))
        {
            // The component's own TriggerEvent is split on '|' into event type and argument
            // string, and it fires for every trigger with no id check.
            string[] strs = Util.GetStringArrayFromString(_tranBehavior.SkillCompCtrl.Data.TriggerEvent, '|');
            if (strs != null && strs.Length >= 2)
            {
                TriggerEventBase triggerEventBase = TriggerEventFactory.CreateTriggerEvent((TriggerEventType)int.Parse(strs[0]), _character);
                triggerEventBase.Trigger(strs[1], ';');
            }
        }
    }

    /// <summary>
    /// 更新
    /// </summary>
    public virtual void Update()
    {

    }

    /// <summary>
    /// 结束
    /// </summary>
    public virtual void End()
    {
        _using = false;

        // End is forwarded to the transition behaviour only while it still reports Using.
        if (_tranBehavior.Using)
        {
            _tranBehavior.End();
        }
    }
}
