/// <summary>
/// 数值比较：左右两个取值（变量、方法、常量、运算、随机）按比较方式比较。
/// </summary>
public class ConditionVarCompare : ConditionBase
{
    private AIGetValueBase _left;
    private AIGetValueBase _right;

    public override bool Pass()
    {
        ConditionVarCompareParam param = _param as ConditionVarCompareParam;
        if (string.IsNullOrEmpty(param.LeftValue) || string.IsNullOrEmpty(param.RightValue))
        {
            return false;
        }
        AIController controller = Controller;
        int aiId = controller == null ? -1 : controller.CurAIId;
        int stateId = _state == null || _state.AIStateData == null ? -1 : _state.AIStateData.Id;
        // Each side is built from its text once and then cached, tied to the AI and state ids of
        // that first call; -1 stands in for a missing controller or state.
        if (_left == null)
        {
            _left = AIGetValueFactory.Instance.CreateWithParse(param.LeftValue, aiId, stateId);
        }
        if (_right == null)
        {
            _right = AIGetValueFactory.Instance.CreateWithParse(param.RightValue, aiId, stateId);
        }
        // A side the factory could not build fails the check, and it is tried again on the next
        // call because its field stays null.
        if (_left == null || _right == null)
        {
            return false;
        }
        float left = _left.GetResultWithFloat(new object[] { Character, null });
        float right = _right.GetResultWithFloat(new object[] { Character, null });
        return AIBehaviorUtil.Compare(left, param.CompareType, right);
    }
}
