/// <summary>
/// 是否出屏幕了：角色碰到屏幕边缘（OnTriggerEdge 通知）或已在镜头可见范围外。
/// 参数沿用 ConditionIsSkillHitParam，其中的布尔值为期望结果。
/// </summary>
public class ConditionOutEdge : ConditionBase
{
    private bool _touchEdge;

    public override bool Pass()
    {
        CharacterBase character = Character;
        // An edge touch since the last End counts as out even once back on screen; with no
        // character, only the touch counts.
        bool outEdge = _touchEdge || (character != null && !CharacterManager.Instance.IsInScreen(character));
        ConditionIsSkillHitParam param = _param as ConditionIsSkillHitParam;
        // IsHit is the expected result, so IsHit false passes only while not out.
        return param == null ? outEdge : outEdge == param.IsHit;
    }

    public override void ReceiveMsgFromState(params object[] objs)
    {
        _touchEdge = true;
    }

    public override void End()
    {
        _touchEdge = false;
    }
}
