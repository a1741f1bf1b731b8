/// <summary>
/// 喊话：头顶冒出台词泡泡，显示完结束。
/// </summary>
public class AIBehaviorTalkPaoPao : StateBase
{
    public override bool Trigger(Callback endCallback = null, bool isEventTrigger = false)
    {
        base.Trigger(endCallback, isEventTrigger);
        AIBehaviorParamTalkPaoPao param = _stateParam as AIBehaviorParamTalkPaoPao;
        CharacterBase character = AIBehaviorUtil.GetCharacter(this);
        if (character != null && character.CharacterUIController != null && !string.IsNullOrEmpty(param.Content))
        {
            character.CharacterUIController.TriggerTalkPaoPao(param.Content, param.Duration, param.Scale, param.Audio);
        }
        if (isEventTrigger)
        {
            End(false, true);
        }
        return true;
    }

    public override void Update()
    {
        if (!Using)
        {
            return;
        }
        base.Update();
        if (_timing >= (_stateParam as AIBehaviorParamTalkPaoPao).Duration)
        {
            End();
        }
    }
}
