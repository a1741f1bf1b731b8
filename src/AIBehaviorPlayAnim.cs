/// <summary>
/// 播放动作：播放指定动作，时长到结束。
/// </summary>
public class AIBehaviorPlayAnim : StateBase
{
    public override bool Trigger(Callback endCallback = null, bool isEventTrigger = false)
    {
        base.Trigger(endCallback, isEventTrigger);
        AIBehaviorParamPlayAnim param = _stateParam as AIBehaviorParamPlayAnim;
        CharacterBase character = AIBehaviorUtil.GetCharacter(this);
        if (character != null && character.AnimaCtrl != null && !string.IsNullOrEmpty(param.AnimName))
        {
            AIBehaviorUtil.StopMove(character);
            character.AnimaCtrl.PlayAnim(param.AnimName);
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
        if (_timing >= (_stateParam as AIBehaviorParamPlayAnim).Duration)
        {
            End();
        }
    }
}
