/// <summary>
/// 移动力增益
/// </summary>
public class BuffAddSpeed : BuffBase
{
    /// <summary>
    /// 参数
    /// </summary>
    BuffAddSpeedParam _paramB;
    public override void Init(CharacterBase character, BuffParamBase buffParam, int level = 1)
    {
        base.Init(character, buffParam, level);
        _buffType = BuffType.BuffAddSpeed;
        _paramB = buffParam as BuffAddSpeedParam;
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
        // With no character there is nothing to speed up. Returning here also skips the base
        // trigger, so the buff never becomes active.
        if (_character == null)
        {
            return;
        }
        //增加速度
        _character.MoveCtrl.DefaultMoveSpeed = _character.OldMoveSpeed * (1 + _paramB.AddSpeedValue / 100f);
        // Move and animation speed are both raised from the character's stored base values, not
        // its current ones. AddSpeedValue 20 on a base of 5 therefore gives 6 however often the
        // buff triggers. The animation controller is then told about the new speed.
        _character.MoveCtrl.DefaultMoveAnimSpeed = _character.OldMoveAnimSpeed * (1 + _paramB.AddSpeedValue / 100f);
        _character.AnimaCtrl.NotifyChangeAnimaSpeed(false);
        base.Trigger();
    }
    public override void Update()
    {
        base.Update();
    }
    public override void End()
    {
        // End restores the stored base values instead of removing a delta, so any other change to
        // these speeds made in the meantime is overwritten.
        _character.MoveCtrl.DefaultMoveSpeed = _character.OldMoveSpeed;
        _character.MoveCtrl.DefaultMoveAnimSpeed = _character.OldMoveAnimSpeed;
        _character.AnimaCtrl.NotifyChangeAnimaSpeed(false);
        base.End();
    }
}
/// <summary>
/// 移动力增益Buff参数类
/// </summary>
public class BuffAddSpeedParam : BuffParamBase
{
    /// <summary>
    /// A percentage increase; 10 is used when the config string leaves it out.
    /// </summary>
    public float AddSpeedValue = 10f;

    public override void Init(BuffType buffType)
    {
        base.Init(buffType);
        GainBuff = true;
    }
    /// <summary>
    /// 解析数据
    /// </summary>
    /// <param name="paramStr"></param>
    public override void Parse(string paramStr)
    {
        base.Parse(paramStr);
        if (_strs.Length > _flag)
        {
            AddSpeedValue = float.Parse(_strs[_flag]);
        }
        _flag++;
    }

    public override string ToString()
    {
        string str = base.ToString();
        str = str + ";" + AddSpeedValue.ToString();
        return str;
    }
}
