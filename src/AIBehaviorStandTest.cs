/// <summary>
/// 站立测试：停下播放待机动作，每帧判断转移条件。
/// </summary>
public class AIBehaviorStandTest : StateBase
{
    public override bool Trigger(Callback endCallback = null, bool isEventTrigger = false)
    {
        // Stops movement and plays the idle animation once on entry. There is no Update override,
        // so leaving relies on the base state's transition checks.
        base.Trigger(endCallback, isEventTrigger);
        CharacterBase character = AIBehaviorUtil.GetCharacter(this);
        if (character != null)
        {
            AIBehaviorUtil.StopMove(character);
            character.PlayStandAnim();
        }
        return true;
    }
}
