/// <summary>
/// 技能是否命中：所属的放技能状态命中后通知本条件（ReceiveMsgFromState），与期望结果比较。
/// </summary>
public class ConditionIsSkillHit : ConditionBase
{
    private bool _hit;

    public override bool Pass()
    {
        return _hit == (_param as ConditionIsSkillHitParam).IsHit;
    }

    public override void ReceiveMsgFromState(params object[] objs)
    {
        // A bool payload sets the hit flag directly, and an empty or non-bool message counts as a
        // hit.
        _hit = objs != null && objs.Length > 0 && objs[0] is bool ? (bool)objs[0] : true;
    }

    public override void End()
    {
        // Reset when the owning state ends, so the next run starts as not hit.
        _hit = false;
    }
}
