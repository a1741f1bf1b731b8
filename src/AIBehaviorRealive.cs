/// <summary>
/// 复活：角色原地复活，下一帧结束。
/// </summary>
public class AIBehaviorRealive : StateBase
{
    public override bool Trigger(Callback endCallback = null, bool isEventTrigger = false)
    {
        base.Trigger(endCallback, isEventTrigger);
        CharacterBase character = AIBehaviorUtil.GetCharacter(this);
        if (character != null)
        {
            character.Realive((_stateParam as AIBehaviorParamRealive).Invincible);
        }
        if (isEventTrigger)
        {
            End(false, true);
        }
        return true;
    }

    public override void Update()
    {
        if (Using)
        {
            End();
        }
    }
}
