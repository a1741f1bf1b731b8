/// <summary>
/// 修改变量：算出取值写进 AI 自定义变量，下一帧结束。
/// </summary>
public class AIBehaviorModifyVar : AIBehaviorInstant
{
    /// <summary>
    /// Built from param.Value on the first Act and reused on every later trigger.
    /// </summary>
    private AIGetValueBase _getValue;

    protected override void Act()
    {
        AIBehaviorModifyParam param = _stateParam as AIBehaviorModifyParam;
        AIController controller = AIBehaviorUtil.GetController(this);
        AIVarBase aiVar;
        // Nothing is written without a controller, with an empty Value, or when the controller has
        // no variable under VarUid.
        if (controller != null && !string.IsNullOrEmpty(param.Value) && controller.AIVarDic.TryGetValue(param.VarUid, out aiVar))
        {
            if (_getValue == null)
            {
                _getValue = AIGetValueFactory.Instance.CreateWithParse(param.Value, controller.CurAIId, _aiStateData.Id);
            }
            if (_getValue != null)
            {
                // The character goes in as the first of two arguments; the second is null.
                aiVar.UpdateVar(_getValue.GetResultWithString(new object[] { AIBehaviorUtil.GetCharacter(this), null }));
            }
        }
    }
}
