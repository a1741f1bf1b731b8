/// <summary>
/// Puts a character into super-armor: triggering sets its BaTi flag and ending clears it, and
/// TriggerEffect raises its buff-sourced hit level by 1000. BuffBaTiParam adds no fields beyond
/// duration and delay and marks the buff as gained. BaTiBrokerController adds and ends this buff
/// around its gauge cycle.
/// </summary>
public class BuffBaTi : BuffBase
{
    public override void Init(CharacterBase character, BuffParamBase buffParam, int level = 1)
    {
        base.Init(character, buffParam,level);
        _buffType = BuffType.BuffBaTi;
        if (Common.BuffFxs.ContainsKey(_buffType))
        {
            _fxName = Common.BuffFxs[_buffType];
        }
    }
    public override void Start(bool needPlayFx)
    {
        base.Start(needPlayFx);
    }
    public override void Trigger()
    {
        //设置角色霸体状态
        _character.BaTi = true;

        base.Trigger();
    }
    public override void Update()
    {
        base.Update();
    }
    /// <summary>
    /// 进入霸体状态时生效
    /// </summary>
    public override void TriggerEffect()
    {
        base.TriggerEffect();
        //添加被击级别
        _character.CharacterUnit.BeHitLevelByBuff += 1000;
    }
    public override void End()
    {
        //取消角色霸体状态
        _character.BaTi = false;
        base.End();
    }
}
/// <summary>
/// 霸体Buff参数类
/// </summary>
public class BuffBaTiParam : BuffParamBase
{
    public override void Init(BuffType buffType)
    {
        base.Init(buffType);
        GainBuff = true;
    }
    
    public override string ToString()
    {
        return base.ToString();
    }
}
