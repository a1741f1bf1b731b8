/// <summary>
/// 播放动作：播放指定动作，时长到结束。
/// </summary>
public class AIBehaviorPlayAnim : AIBehaviorTimed
{
    protected override void Act()
    {
        AIBehaviorParamPlayAnim param = _stateParam as AIBehaviorParamPlayAnim;
        CharacterBase character = AIBehaviorUtil.GetCharacter(this);
        // Movement is stopped only when an animation will actually play. Without an AnimName or
        // animation controller nothing happens, yet the state still runs for Duration before
        // ending.
        if (character != null && character.AnimaCtrl != null && !string.IsNullOrEmpty(param.AnimName))
        {
            AIBehaviorUtil.StopMove(character);
            character.AnimaCtrl.PlayAnim(param.AnimName);
        }
    }

    protected override float Duration
    {
        get { return (_stateParam as AIBehaviorParamPlayAnim).Duration; }
    }
}
