/// <summary>
/// 设置目标：按目标类型选出目标记到 AI 上，下一帧结束。
/// </summary>
public class AIBehaviorSetTarget : AIBehaviorInstant
{
    protected override void Act()
    {
        CharacterBase character = AIBehaviorUtil.GetCharacter(this);
        AIController controller = AIBehaviorUtil.GetController(this);
        if (character != null && controller != null)
        {
            AIBehaviorSetTargetParam param = _stateParam as AIBehaviorSetTargetParam;
            // The target type is dispatched through AIMethodMgr with the character and the old
            // target as arguments. A null or non-CharacterBase result clears Target, so GetTarget
            // falls back to the nearest enemy on its next call.
            controller.Target = AIMethodMgr.Instance.RunAIGetTargetMethod((int)param.TargetType, null, new object[] { character, controller.Target }) as CharacterBase;
        }
    }
}
