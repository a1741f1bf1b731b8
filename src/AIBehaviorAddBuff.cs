/// <summary>
/// 添加BUFF：给自己（或目标）加一个 Buff，下一帧结束。
/// </summary>
public class AIBehaviorAddBuff : AIBehaviorInstant
{
    protected override void Act()
    {
        AIBehaviorParamAddBuff param = _stateParam as AIBehaviorParamAddBuff;
        CharacterBase character = AIBehaviorUtil.GetCharacter(this);
        // ToTarget makes the AI's target the receiver; otherwise the character buffs itself. A
        // missing target or BuffType.None skips the buff with no error.
        CharacterBase target = param.ToTarget ? AIBehaviorUtil.GetTarget(this) : character;
        if (target != null && param.BuffType != BuffType.None)
        {
            BuffParamBase buffParam = BuffFactory.Instance.CreateBuffParam(param.BuffType, param.BuffParam);
            // The acting character is passed as the buff's source even when the target receives
            // it.
            target.AddBuff(param.BuffType, buffParam, true, 1, character);
        }
    }
}
