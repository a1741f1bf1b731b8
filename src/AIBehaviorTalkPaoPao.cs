/// <summary>
/// 喊话：头顶冒出台词泡泡，显示完结束。
/// </summary>
public class AIBehaviorTalkPaoPao : AIBehaviorTimed
{
    protected override void Act()
    {
        AIBehaviorParamTalkPaoPao param = _stateParam as AIBehaviorParamTalkPaoPao;
        CharacterBase character = AIBehaviorUtil.GetCharacter(this);
        // With empty content or no UI controller nothing is shown. The state still waits Duration
        // seconds before ending either way.
        if (character != null && character.CharacterUIController != null && !string.IsNullOrEmpty(param.Content))
        {
            character.CharacterUIController.TriggerTalkPaoPao(param.Content, param.Duration, param.Scale, param.Audio);
        }
    }

    protected override float Duration
    {
        // This is the same value passed to the bubble, so the behaviour ends as the bubble's
        // display time runs out.
        get { return (_stateParam as AIBehaviorParamTalkPaoPao).Duration; }
    }
}
