/*
 * Base lifecycle for buffs. Init stores the target, parameters and level and works out the start
 * delay. Start arms the buff and triggers it at once when the delay is 0; otherwise Update counts
 * the delay, triggers, then counts the duration until End. Trigger plays the configured effect,
 * notifies the character and marks the buff active. End returns the effect, clears the flags and
 * removes the buff from the character. Subclasses set _buffType and _fxName in Init and apply or
 * undo their effect around base Trigger and End. _timing serves first as the delay timer and then
 * as the duration timer.
 */
using System;
using System.Linq;
using UnityEngine;

public class BuffBase
{
    protected float _timing;
    protected BuffType _buffType;
    protected BuffParamBase _param;
    protected CharacterBase _character;
    /// <summary>
    /// 释放Buff的角色
    /// </summary>
    protected CharacterBase _buffSource;
    protected bool _using;
    protected bool _needPlayFx;
    protected FxBase _fx;
    protected string _fxName;
    protected int _level;
    protected float _delayTime;
    protected bool _end = true;
    bool _trigger = false;
    public BuffType BuffType
    {
        get
        {
            return _buffType;
        }
    }
    public bool IsEnd
    {
        get
        {
            return _end;
        }
    }
    public bool Using
    {
        get
        {
            return _using;
        }
    }
    public int Level
    {
        get
        {
            return _level;
        }
    }
    public bool Isrigger
    {
        get
        {
            return _trigger;
        }
    }
    #region 计数类
    /// <summary>
    /// 更新计时器状态表现
    /// </summary>
    public virtual void UpdateBuffCountShow()
    {
        // This casts to BuffCount, so for any other subclass the character receives null.
        _character.UpdateBuffCountShow(this as BuffCount);
    }
    #endregion
    /// <summary>
    /// 设置buff来源
    /// </summary>
    /// <param name="buffSource"></param>
    public void SetBuffSource(CharacterBase buffSource)
    {
        // The source is used by BuffCount as its event target when EffectTarget is not 0.
        _buffSource = buffSource;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="character"></param>
    /// <param name="buffParam"></param>
    /// <param name="level">等级</param>
    public virtual void Init(CharacterBase character, BuffParamBase buffParam = null, int level = 1)
    {
        _character = character;
        //保存buff参数
        _param = buffParam;
        _trigger = false;
        _timing = 0;
        _using = false;
        _level = level;
        //检查是否在战斗前处理的buff
        if (_param != null && _param.DelayTime < 0)
        {
            // A negative delay is not a wait: its magnitude becomes the level, so -3 gives level
            // 3, and the buff triggers without waiting.
            _level = -(int)(_param.DelayTime);
            _delayTime = 0;
        }
        else if (_param != null)
        {
            _delayTime = _param.DelayTime;
        }
        else
        {
            _delayTime = 0;
        }
    }
    /// <summary>
    /// 开始状态
    /// </summary>
    public virtual void Start(bool needPlayFx)
    {
        _trigger = false;
        //设置状态
        _needPlayFx = needPlayFx;
        //清空计时器
        _timing = 0;
        _using = false;
        _end = false;
        //0秒的的延迟时长的立刻触发
        if (_delayTime == 0)
        {
            // Only an exact 0 triggers here; any other delay is counted down in Update.
            _timing = 0;
            _trigger = true;
            Trigger();
        }
    }
    /// <summary>
    /// 更新计数器
    /// </summary>
    public virtual void UpdateCounter(BuffCounterType type)
    {

    }
    /// <summary>
    /// 触发中状态
    /// </summary>
    public virtual void Trigger()
    {
        //播放特效
        if (!string.IsNullOrEmpty(_fxName) && _needPlayFx)
        {
            //不在角色中间的特效位置 直接生成到场景上
            if (Common.ThisBuffInMiddlePosition.Contains(_buffType))
            {
                // Buff types listed in ThisBuffInMiddlePosition appear at the character's middle,
                // placed in world space. Other types attach at the character's local origin.
                CreateBuffEffect(_fxName, _character.GetMiddlePosition(), false);
            }
            else
            {
                CreateBuffEffect(_fxName, Vector3.zero);
            }
            // The buff's floating text shows only when its effect is played.
            _character.CharacterUIController.PlayBuffFont(_buffType);
        }
        if (_character != null)
        {
            _character.OnBuffTrigger(this);
        }
        _using = true;
        _timing = 0;
        // A duration of 0 makes the buff instant: it applies, becomes active and ends in the same
        // call, running the subclass's End.
        if (_param.BuffTime == 0)
        {
            _using = true;
            End();
        }
    }
    /// <summary>
    /// 加到角色后一段时间后生效
    /// </summary>
    public virtual void TriggerEffect()
    {

    }
    /// <summary>
    /// 更新状态
    /// </summary>
    public virtual void Update()
    {
        if (_end)
        {
            return;
        }
        //检查是否需要延迟
        if (!_trigger)
        {
            // During the delay, _timing counts toward _delayTime. Once that is reached it resets,
            // so the duration is measured from the trigger.
            _timing += Time.deltaTime;
            if (_timing >= _delayTime)
            {
                Trigger();
                _timing = 0;
                _trigger = true;
            }
        }

        //检查buff是否正在工作
        if (!_using)
        {
            return;
        }

        //计时
        _timing += Time.deltaTime;
        //检查是否时间已满
        if (_timing >= _param.BuffTime)
        {
            // The buff ends once the duration is used up. With BuffTime 5, that is the first frame
            // on which at least 5 s have been counted since triggering.
            End();
        }
        //角色正在死亡
        if (_character.OneCharacterData.CharacterState == CharacterState.Dying)
        {
            // A dying character loses the buff whatever time is left.
            End();
        }
    }
    /// <summary>
    /// 结束
    /// </summary>
    public virtual void End()
    {
        //冲突删除特效
        if (_fx != null)
        {
            // The effect is returned before the flags reset. The character is then told the buff
            // ended and removes the buff registered under this BuffType.
            _fx.Return();
        }
        _end = true;
        _trigger = false;
        _timing = 0;
        _using = false;
        if (_character != null)
        {
            _character.OnBuffEnd(this);
            _character.RemoveBuff(BuffType);
        }
    }
    /// <summary>
    /// 创建特效
    /// </summary>
    public virtual void CreateBuffEffect(string buffName, Vector3 pos, bool localPos = true)
    {
        //冲突删除特效
        if (_fx != null)
        {
            // Each buff holds one effect at a time; an earlier one is returned before a new one is
            // created.
            _fx.Return();
        }
        _fx = Common.CreateCharacterFx(buffName, _character, pos, Vector3.zero, localPos);
    }
}
