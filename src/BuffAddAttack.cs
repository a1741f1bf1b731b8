/// <summary>
/// 攻击力增益
/// </summary>
public class BuffAddAttack : BuffBase
{
    /// <summary>
    /// 未加攻击力前
    /// </summary>
    int _oldAttack = 0;
    /// <summary>
    /// 参数
    /// </summary>
    BuffAddAttackParam _paramB;
    /// <summary>
    /// The typed parameters are kept in _paramB; `as` gives null if another param type is passed.
    /// The effect name is taken from Common.BuffFxs when one is registered.
    /// </summary>
    public override void Init(CharacterBase character, BuffParamBase buffParam, int level = 1)
    {
        base.Init(character, buffParam, level);
        _buffType = BuffType.BuffAddAttack;
        _paramB = buffParam as BuffAddAttackParam;
        if (Common.BuffFxs.ContainsKey(_buffType))
        {
            _fxName = Common.BuffFxs[_buffType];
        }
    }
    public override void Trigger()
    {
        // The attack before the boost is saved so End can restore it. The rate is a percentage:
        // attack 200 with AddAttackRate 25 becomes (int)(200 × 1.25) = 250.
        _oldAttack = _character.CharacterUnit.Attack;
        _character.CharacterUnit.Attack = (int)(_oldAttack * (1 + _paramB.AddAttackRate / 100f));
        base.Trigger();
    }
    public override void Start(bool needPlayFx)
    {
        base.Start(needPlayFx);
    }
    public override void Update()
    {
        base.Update();
        if (!_using)
        {
            return;
        }
    }
    public override void End()
    {
        // This restores the attack saved in Trigger, replacing any other change made to Attack
        // while the buff was active.
        _character.CharacterUnit.Attack = _oldAttack;
        base.End();
    }
}
/// <summary>
/// 攻击力增益Buff参数类
/// </summary>
public class BuffAddAttackParam : BuffParamBase
{

    public int AddAttackRate;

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
            // The rate comes after the duration and delay fields that the base parse reads; if it
            // is missing, the rate stays 0.
            AddAttackRate = int.Parse(_strs[_flag]);
        }
        _flag++;
    }
    
    public override string ToString()
    {
        string str = base.ToString();
        // The fields are written in the same order Parse reads them.
        str = str + ";" + AddAttackRate.ToString();
        return str;
    }
}
