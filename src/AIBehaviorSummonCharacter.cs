/// <summary>
/// 召唤角色：按场景角色表召唤一个角色（走创建角色事件），下一帧结束。
/// </summary>
public class AIBehaviorSummonCharacter : AIBehaviorInstant
{
    protected override void Act()
    {
        AIBehaviorParamSummonCharacter param = _stateParam as AIBehaviorParamSummonCharacter;
        CharacterBase character = AIBehaviorUtil.GetCharacter(this);
        // SceneCharacterId 0 means nothing to summon, as does a missing summoner.
        if (character != null && param.SceneCharacterId != 0)
        {
            // The summon is delegated to the create-character trigger event built for the
            // summoner. Its parameter line is rebuilt in the same Id;X;Y;CanAi order and split on
            // ';'.
            TriggerEventBase triggerEvent = TriggerEventFactory.CreateTriggerEvent(TriggerEventType.TriggerEvent_CreateCharacter, character);
            triggerEvent.Trigger(AIBehaviorUtil.Join(param.SceneCharacterId, param.PosX, param.PosY, param.CanAi), AIBehaviorUtil.ParamSplit);
        }
    }
}
